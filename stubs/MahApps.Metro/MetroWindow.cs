// 替身：MahApps.Metro 的 MetroWindow（此处的 NuGet 源不提供该包），只是一个普通的 WPF 窗口，
// 加上 FrmLoading.xaml 设置的 ShowTitleBar。
using System.Windows;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Metro 风格窗口的替身
    /// </summary>
    public class MetroWindow : Window
    {
        /// <summary>
        /// 是否显示标题栏
        /// </summary>
        public bool ShowTitleBar { get; set; } = true;
    }
}
