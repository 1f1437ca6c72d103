/*
 * Login stores the server address, user and password in PubClass's static fields, then checks them
 * with a trivial query against master. If that works, database creation runs in the loading
 * window's background worker. Once the modal loading window returns, the subject window opens and
 * this window closes.
 */
using System;
using System.Windows;
using RalmevelIISManger;

namespace MelviVio
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : MahApps.Metro.Controls.MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
        //登录
        private void Btn_Login(object sender, RoutedEventArgs e)
        {
            PubClass.SQLIp = txtSQLIp.Text.Trim();
            PubClass.SQLSa = txtSQLSa.Text.Trim();
            PubClass.SQLPwd = txtSQLPwd.Password;
            try
            {
                // This tests the connection and credentials before anything is created. A failure
                // returns early and leaves this window open for a retry.
                SQLDBManger.getDbHelper("Master").Query("Select 1");
            }
            catch (Exception ex)
            {
                MessageBox.Show("连接数据库失败：" + ex.Message);
                return;
            }
            //创建数据库
            PubClass.isFrmLoading = true;
            FrmLoading frmLoading = new FrmLoading();
            // The finally resets isFrmLoading even when database creation throws.
            frmLoading.backgroundWorker1.DoWork += delegate
            {
                try
                {
                    frmLoading.SetProgressText("正在创建数据库...");
                    new CreateWltWmsSystemDatabase().CreateSqlDBAndData();
                }
                finally
                {
                    PubClass.isFrmLoading = false;
                }
            };
            // ShowDialog blocks, so the lines after it run only after the loading window has
            // closed.
            frmLoading.ShowDialog();
            Frm_ZTInfo ztInfo = new Frm_ZTInfo();
            ztInfo.Show();
            this.Close();
        }
    }
}
