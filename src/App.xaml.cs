/*
 * Copies the program's base directory into PubClass at startup, minus its trailing backslash, so
 * appending a "\\Folder" segment gives a single separator.
 */
using System;
using System.Windows;

namespace MelviVio
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 记录程序运行目录（不带结尾的反斜杠）
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            PubClass.AppRunAddress = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
        }
    }
}
