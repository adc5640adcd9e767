using System.IO;
using System.Reflection;

namespace WelviVio.LIB
{
    public enum SoftWareType
    {
        DaYinCheng = 1,
        BIMSpaceProduct = 2,
    }

    /// <summary>
    /// 产品安装位置与配置
    /// </summary>
    public static class Product
    {
        /// <summary>
        /// 安装目录（程序目录的上一级）
        /// </summary>
        public static string InstallLocation
        {
            get { return Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)); }
        }

        /// <summary>
        /// 数据目录（安装目录\Data）
        /// </summary>
        public static string DataLocation
        {
            get { return InstallLocation + "\\Data"; }
        }

        /// <summary>
        /// 默认配置文件
        /// </summary>
        public static string DefaultConfigFile
        {
            get { return DataLocation + "\\BelroVikClient.ini"; }
        }

        /// <summary>
        /// 当前配置文件
        /// </summary>
        public static string ConfigFile
        {
            get { return DefaultConfigFile; }
        }

        public static string GetSoftWareName()
        {
            return IniHelper.GetSetting("Product", "Name", ConfigFile, "BelroVik");
        }

        public static void SaveSoftWareType(int type)
        {
            IniHelper.WriteSetting("Product", "SoftWareType", type, ConfigFile);
        }

        public static int GetEncryptType()
        {
            return IniHelper.GetIntSetting("Product", "EncryptType", ConfigFile, 0);
        }

        public static int GetLockType()
        {
            return IniHelper.GetIntSetting("Product", "LockType", ConfigFile, 1);
        }

        public static string GetSoftWareBuildVer()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
