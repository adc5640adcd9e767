/*
 * Resolves the product's folders from the location of the executing assembly and reads or writes
 * product settings in an INI file under the data folder through IniHelper. The install folder is
 * the parent of the assembly's folder, and the data, family and image folders are fixed subfolders
 * of it. Every property is recomputed on each get, so nothing is cached here. The working folder
 * comes from the same INI file, with a per-user fallback when it is not set.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace WelviVio.LIB
{
    /// <summary>
    /// The members have explicit values because SaveSoftWareType stores the number, not the name,
    /// so reordering the members does not change stored settings.
    /// </summary>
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
            // The inner GetDirectoryName gives the assembly's own folder and the outer one gives
            // its parent: an assembly at ...\App\Bin\X.dll gives ...\App.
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
        /// 族库目录（安装目录\Family）
        /// </summary>
        public static string FamilyLocation
        {
            get { return InstallLocation + "\\Family"; }
        }

        /// <summary>
        /// 族预览图片目录（安装目录\FamilyImage）
        /// </summary>
        public static string FamilyImageLocation
        {
            get { return InstallLocation + "\\FamilyImage"; }
        }

        /// <summary>
        /// 工作目录
        /// <remarks>
        /// 取默认配置文件[System]节的WorkingLocation（环境变量替换为实际值）；
        /// 未配置时为用户应用数据目录下的WelviVio\BelroVik
        /// </remarks>
        /// </summary>
        public static string WorkingLocation
        {
            get
            {
                string workingLocation = IniHelper.GetSetting("System", "WorkingLocation", DefaultConfigFile, "");
                //将环境变量替换为实际值
                workingLocation = Environment.ExpandEnvironmentVariables(workingLocation).Trim();
                // The value is checked after variable expansion and trimming, so a key that is
                // absent, empty or only whitespace falls back to
                // ApplicationData\WelviVio\BelroVik.
                if (workingLocation.Length == 0)
                {
                    workingLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WelviVio", "BelroVik");
                }
                return workingLocation;
            }
        }

        /// <summary>
        /// 用户数据目录（工作目录\UserData）
        /// </summary>
        public static string UserDataLocation
        {
            get { return Path.Combine(WorkingLocation, "UserData"); }
        }

        /// <summary>
        /// 管道连接搜索距离（米），取配置文件[System]节的ConnectDistance，未配置或无效时为0.1
        /// </summary>
        public static double ConnectDistance
        {
            get
            {
                double distance;
                string value = IniHelper.GetSetting("System", "ConnectDistance", ConfigFile, "");
                // The invariant culture makes "0.25" parse the same under any locale, and an
                // unparsable, zero or negative value (for example "abc" or "-1") falls back to 0.1
                // m.
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out distance) && distance > 0)
                {
                    return distance;
                }
                return 0.1;
            }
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
            // This returns the same file as DefaultConfigFile, so the settings read through
            // ConfigFile and WorkingLocation's read of DefaultConfigFile use one INI file.
            get { return DefaultConfigFile; }
        }

        public static string GetSoftWareName()
        {
            return IniHelper.GetSetting("Product", "Name", ConfigFile, "BelroVik");
        }

        public static void SaveSoftWareType(int type)
        {
            // The type is stored as its integer value under [Product] SoftWareType.
            IniHelper.WriteSetting("Product", "SoftWareType", type, ConfigFile);
        }

        public static int GetEncryptType()
        {
            // 0 is passed as the value to use when EncryptType is not configured.
            return IniHelper.GetIntSetting("Product", "EncryptType", ConfigFile, 0);
        }

        public static int GetLockType()
        {
            // 1 is passed as the value to use when LockType is not configured.
            return IniHelper.GetIntSetting("Product", "LockType", ConfigFile, 1);
        }

        public static string GetSoftWareBuildVer()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
