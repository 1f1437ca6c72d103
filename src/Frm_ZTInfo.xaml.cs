/*
 * Lists the themes stored in the ZTInfo table and lets the user create, modify or delete them, or
 * go back to the main window. The grid is bound to dtZTInfo, and clickIndex holds the row last
 * clicked, with -1 meaning no selection. The new and modify actions first need IIS to be present,
 * open Frm_NewOrModifyZT as a modal dialog, and reload the list when it closes. Deleting a theme
 * clears its folder on disk, removes its virtual directory, then deletes its rows from ZTCode and
 * reloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalmevelIISManger;
using System.Data.SqlClient;
using System.Data;

namespace MelviVio
{
    /// <summary>
    /// Frm_ZTInfo.xaml 的交互逻辑
    /// </summary>
    public partial class Frm_ZTInfo : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Holds the rows shown in ZTList; clickIndex indexes into its Rows.
        /// </summary>
        DataTable dtZTInfo = new DataTable();
        int clickIndex = -1;
        public Frm_ZTInfo()
        {
            InitializeComponent();
        }

        private void ZtInfo_Loaded(object sender, RoutedEventArgs e)
        {
            getZTInfo();
        }
        /// <summary>
        /// 获取当前主题信息
        /// </summary>
        private void getZTInfo()
        {
            // The selection is reset because the reload replaces the table that the old index
            // pointed into.
            clickIndex = -1;
            dtZTInfo.Clear();
            SqlParameter[] parameters ={
                                       new SqlParameter("@DataBaseLink",PubClass.SQLIp)
                                           };
                                    
            string sql = string.Format(@"
Select ZT.ID As ID,ZT.zt_name As ZT_NAME
,WebName ,MainPath 
From ZTInfo ZT
");
           
            // Tables[0] is taken without a check, so the query must return at least one result
            // set.
            dtZTInfo = SQLDBManger.getDbHelper("DefaultServer").Query(sql, parameters).Tables[0];
            int RowNum = 0;
            // The database ID column is replaced with a 1-based display number, so three rows show
            // as 1, 2 and 3 whatever their stored IDs are.
            foreach (DataRow dr in dtZTInfo.Rows)
            {//添加行号
                RowNum += 1;
                dr["ID"] = RowNum.ToString().Trim();
            }
            ZTList.DataContext = dtZTInfo.DefaultView;
        }
        //新建主题
        private void Btn_NewZT(object sender, RoutedEventArgs e)
        {
            if (!RalmevelIISManger.IISManger.ExistIIS())
            {
                MessageBox.Show(@"请先安装IIS，详细操作请查看[使用说明-部署方案]中对应步骤。");
                return;
            }
            Frm_NewOrModifyZT newzt = new Frm_NewOrModifyZT();
            // ShowDialog blocks until the dialog closes, so the reload below shows its changes.
            newzt.ShowDialog();
            getZTInfo();
        }
        //修改主题
        private void Btn_ModifyZT(object sender, RoutedEventArgs e)
        {
            if (clickIndex < 0)
            {
                MessageBox.Show(@"请先选中要修改的项。");
                return;
            }
            if (!RalmevelIISManger.IISManger.ExistIIS())
            {
                MessageBox.Show(@"请先安装IIS，详细操作请查看[使用说明-部署方案]中对应步骤。");
                return;
            }
            Frm_NewOrModifyZT mozt = new Frm_NewOrModifyZT();
            // The row is taken from the in-memory table at clickIndex, which stays valid because
            // getZTInfo resets the index whenever the table is rebuilt.
            mozt.selectDr = dtZTInfo.Rows[clickIndex];
            mozt.ShowDialog();
            getZTInfo();
        }
        //删除
        private void Btn_DelZT(object sender, RoutedEventArgs e)
        {
            if (clickIndex < 0)
            {
                MessageBox.Show(@"请先选中要删除的主题所在的行。");
                return;
            }
            DataRow dr = dtZTInfo.Rows[clickIndex];
            string srvname = dr["WebName"].ToString().Trim();
            if (MessageBox.Show("确定要删除主题  " + srvname + "  吗？",
                "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // Any error while deleting files or the virtual directory is caught and ignored,
                // so the database record is still deleted.
                try
                {
                    string mainPath = dr["MainPath"].ToString().Trim();
                    //删除文件夹下的所有文件
                    if (System.IO.Directory.Exists(mainPath))
                    {
                        //删除当前目录下的文件以及文件夹
                        string[] mPaths = System.IO.Directory.GetFileSystemEntries(mainPath);
                        // Subfolders are deleted recursively and files one at a time; this empties
                        // mainPath so the non-recursive Directory.Delete below can succeed.
                        for (int i = 0; i < mPaths.Length; i++)
                        {
                            string mPath = mPaths[i];
                            if (System.IO.Directory.Exists(mPath))//如果是文件夹
                            {
                                System.IO.Directory.Delete(mPath, true);
                            }
                            else
                            {
                                if (System.IO.File.Exists(mPath))//如果是文件
                                {
                                    System.IO.File.Delete(mPath);
                                }
                            }
                        }
                        //删除文件夹
                        System.IO.Directory.Delete(mainPath);
                    }
                    //删除虚拟目录
                    RalmevelIISManger.returnValue rv = RalmevelIISManger.IISManger.deleteVirtualDirectory(dr["WebName"].ToString().Trim(), srvname);
                }
                catch { }
                //删除数据库的主题记录
                SqlParameter[] parameters ={new SqlParameter("@zt_name",dr["ZT_NAME"].ToString().Trim())
                                          };
                // Rows are matched by theme name, not by the display ID, because that ID was
                // overwritten with a row number.
                string sql = string.Format(@"
Delete ZTCode Where zt_name=@zt_name
");
                SQLDBManger.getDbHelper("DefaultServer").ExecuteSql(sql, parameters);
                MessageBox.Show("主题已经删除！");
                getZTInfo();
            }
        }
        //返回
        private void Btn_BackLogin(object sender, RoutedEventArgs e)
        {
            MainWindow mw = new MainWindow();
            // The flag is set before Show so MainWindow can tell it was reopened from this window.
            PubClass.isBackLogin = true;
            mw.Show();
            this.Close();
        }

        private void ZTList_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The index is only stored when it is within the table's row count and not -1, which
            // guards against clicks that select nothing.
            if (dtZTInfo.Rows.Count > ZTList.SelectedIndex)
            {
                if (ZTList.SelectedIndex >= 0)
                {
                    clickIndex = ZTList.SelectedIndex;
                }
            }
        }
    }
}
