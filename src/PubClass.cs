/*
 * Holds process-wide static settings shared across the program, and AppRunAddress is read as the
 * base folder for database files.
 */
namespace MelviVio
{
    /// <summary>
    /// 公共运行类
    /// </summary>
    internal class PubClass
    {
        public static string SQLIp;
        public static string SQLSa;
        public static string SQLPwd;
        public static string AppRunAddress;
        public static string ConnectionDBString;
        public static bool isFrmLoading;
        public static bool isBackLogin;
    }
}
