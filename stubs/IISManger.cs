// 替身：IIS 是这些机器上没有的宿主程序。此替身认为 IIS 已安装，并把收到的虚拟目录保存在内存中。
using System.Collections.Generic;

namespace RalmevelIISManger
{
    /// <summary>
    /// IIS 操作结果
    /// </summary>
    public class returnValue
    {
    }

    /// <summary>
    /// IIS 管理类的替身
    /// </summary>
    public class IISManger
    {
        /// <summary>
        /// 站点名/虚拟目录名 对应的物理路径
        /// </summary>
        private static Dictionary<string, string> virtualDirectories = new Dictionary<string, string>();

        /// <summary>
        /// 是否已安装IIS
        /// </summary>
        public static bool ExistIIS()
        {
            return true;
        }

        /// <summary>
        /// 创建虚拟目录
        /// </summary>
        public static returnValue createVirtualDirectory(string webName, string vdirName, string path)
        {
            virtualDirectories[webName + "/" + vdirName] = path;
            return new returnValue();
        }

        /// <summary>
        /// 删除虚拟目录
        /// </summary>
        public static returnValue deleteVirtualDirectory(string webName, string vdirName)
        {
            virtualDirectories.Remove(webName + "/" + vdirName);
            return new returnValue();
        }
    }
}
