/*
 * Shows a loading window that starts a background worker when it loads and closes itself when that
 * worker finishes. Closing is refused while PubClass.isFrmLoading is true, so a completion that
 * arrives before the flag is cleared leaves the window open. SetProgressText lets code on any
 * thread update the message label.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RalmevelIISManger;
using System.ComponentModel;
namespace MelviVio
{
    /// <summary>
    /// FrmLoading.xaml 的交互逻辑
    /// </summary>
    public partial class FrmLoading : MahApps.Metro.Controls.MetroWindow
    {
        public BackgroundWorker backgroundWorker1;
        public FrmLoading()
        {
            InitializeComponent();

            backgroundWorker1 = new BackgroundWorker();
            // Registered in the constructor, before Window_Loaded can start the worker, so the
            // completion callback cannot be missed.
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
        }
        /// <summary>
        /// 检查关闭的合法性
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Both user closes and the Close call from the completion handler pass through here,
            // so the shared flag alone decides whether the window may close.
            if (PubClass.isFrmLoading == true)
            {
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
            }
        }
        /// <summary>
        /// 结束当前窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws if the worker is already running, so a second Loaded event
            // must not start it again.
            if (!backgroundWorker1.IsBusy)
            {
          
                backgroundWorker1.RunWorkerAsync();
            }
        }
        /// <summary>
        /// 设置进度条文字
        /// </summary>
        /// <param name="desc">要修改的内容</param>
        public void SetProgressText(string desc)
        {
            // Invoke blocks the calling thread until the label is set, which lets a worker thread
            // update the UI in order.
            this.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.message.Content = desc;
                    }
                )
            );
        }
    }
   
}
