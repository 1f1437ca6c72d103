/*
 * Creates or edits one row of the ZTCode table. The caller sets selectDr before the window loads:
 * null means a new row, otherwise the row's values fill the form. Saving first makes sure the main
 * directory exists and replaces the IIS virtual directory, then inserts the row or updates it by
 * zt_name. Any exception shows a message and keeps the window open; only a successful save closes
 * it.
 */
using System;
using System.Windows;
using RalmevelIISManger;
using System.Data.SqlClient;
using System.Data;

namespace MelviVio
{
    /// <summary>
    /// Frm_NewOrModifyZT.xaml 的交互逻辑
    /// </summary>
    public partial class Frm_NewOrModifyZT : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// 要修改的主题行，为空时新建主题
        /// </summary>
        public DataRow selectDr;
        public Frm_NewOrModifyZT()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (selectDr != null)
            {
                //删除和修改按主题名称查找主题，所以名称不能修改
                txtZTName.Text = selectDr["ZT_NAME"].ToString().Trim();
                // The update below matches on zt_name, so an edited name would match no row.
                txtZTName.IsReadOnly = true;
                txtWebName.Text = selectDr["WebName"].ToString().Trim();
                txtMainPath.Text = selectDr["MainPath"].ToString().Trim();
            }
        }
        //保存
        private void Btn_Save(object sender, RoutedEventArgs e)
        {
            string ztName = txtZTName.Text.Trim();
            string webName = txtWebName.Text.Trim();
            string mainPath = txtMainPath.Text.Trim();
            // Only the name is checked here. An empty main path still goes on:
            // Directory.Exists("") is false and CreateDirectory("") throws, which the catch below
            // reports.
            if (ztName == "")
            {
                MessageBox.Show(@"请先输入主题名称。");
                return;
            }
            try
            {
                //创建主目录
                if (!System.IO.Directory.Exists(mainPath))
                {
                    System.IO.Directory.CreateDirectory(mainPath);
                }
                //创建虚拟目录
                if (selectDr != null)
                {
                    // The old name comes from the row, not the text box, so a changed WebName
                    // still removes the directory under its previous name before the new one is
                    // created. Site and directory use the same name in both calls.
                    string oldWebName = selectDr["WebName"].ToString().Trim();
                    IISManger.deleteVirtualDirectory(oldWebName, oldWebName);
                }
                IISManger.createVirtualDirectory(webName, webName, mainPath);
                //保存数据库的主题记录
                SqlParameter[] parameters ={new SqlParameter("@zt_name",ztName),
                                            new SqlParameter("@WebName",webName),
                                            new SqlParameter("@MainPath",mainPath)
                                          };
                // This runs after the directory and IIS steps, so if the SQL throws, those changes
                // stay while the table is unchanged.
                string sql = string.Format(@"
Insert Into ZTCode(zt_name,WebName,MainPath) Values(@zt_name,@WebName,@MainPath)
");
                if (selectDr != null)
                {
                    sql = string.Format(@"
Update ZTCode Set WebName=@WebName,MainPath=@MainPath Where zt_name=@zt_name
");
                }
                // getDbHelper maps "DefaultServer" to the WMSSystem catalog.
                SQLDBManger.getDbHelper("DefaultServer").ExecuteSql(sql, parameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存主题失败：" + ex.Message);
                return;
            }
            this.Close();
        }
        //取消
        private void Btn_Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
