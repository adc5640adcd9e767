/*
 * Ties the license checker into product startup and shutdown. Init creates an
 * AuthorizeLicenseChecker, sets its product id and name, and obtains the license. It then passes
 * product, lock and version details to a native library chosen by process bitness, subscribes the
 * error handler and returns CheckLicense. Clear calls the native clear first and then releases the
 * license. The checker lives in a static field, so the LicenseValide properties read false until
 * Init creates it and report its state codes afterwards.
 */
using WelviVio.LIB;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;

namespace WelviVio.Public.Encrypt
{
    public static class Program
    {
        /// <summary>
        /// Marshalled by value to the native OnInit as two unsigned values followed by five
        /// pointers to UTF-16 strings; the field order defines the native layout.
        /// </summary>
        struct D
        {
            internal UInt32 a, b;
            internal IntPtr c, d, e, f, g;
        }
        static class Proxy_32
        {
            /// <summary>
            /// Imported by ordinal, not by name; the 32-bit and 64-bit classes differ only in the
            /// library file.
            /// </summary>
            [DllImport("UsrBase_32.dll", EntryPoint = "#1", CharSet = CharSet.Auto)]
            internal static extern bool OnInit(D data);
            [DllImport("UsrBase_32.dll", EntryPoint = "#2", CharSet = CharSet.Auto)]
            internal static extern bool OnClear();
        }

        static class Proxy_64
        {
            [DllImport("UsrBase_64.dll", EntryPoint = "#1", CharSet = CharSet.Auto)]
            internal static extern bool OnInit(D data);
            [DllImport("UsrBase_64.dll", EntryPoint = "#2", CharSet = CharSet.Auto)]
            internal static extern bool OnClear();
        }

        private static LicenseChecker m_LicenseChecker = null;

        /// <summary>
        /// Software type 1 gets the trial id. Otherwise a PId value in the default config file
        /// wins, so PId=30 returns 30, and a missing value falls back to MEPId.
        /// </summary>
        private static uint GetProductId(int softWareType)
        {
            if (1 == softWareType) return Helper.TrialId;

            const string key = "PId";
            int setting = IniHelper.GetIntSetting("Product", key, Product.DefaultConfigFile, -1);
            // A negative value other than -1 wraps when cast, so -2 becomes 4294967294.
            if (-1 != setting) return (uint)setting;

            return Helper.MEPId;
        }

        /// <summary>
        /// 初始化加密锁并校验许可证
        /// </summary>
        /// <param name="licenseErrorHandler"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static bool Init(EventHandler licenseErrorHandler, uint productId)
        {
            m_LicenseChecker = new AuthorizeLicenseChecker(300, 5);
            if (null == m_LicenseChecker)
            {
                MessageBox.Show("初始化加密锁失败，请重新安装软件！", "示例BIM插件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            m_LicenseChecker.ProductId = productId;
            m_LicenseChecker.ProductName = Product.GetSoftWareName();
            // On failure the native init and handler subscription are skipped, and the checker
            // stays in the field with its error message.
            if (!m_LicenseChecker.GetLicense()) return false;
            // The native result is discarded, so Init continues even when it returns false.
            OnInit();
            // Subscribed only after GetLicense, so nothing raised during the first license attempt
            // reaches this handler.
            if (null != licenseErrorHandler) m_LicenseChecker.LicenseError += licenseErrorHandler;

            return m_LicenseChecker.CheckLicense();
        }

        public static bool LicenseValideClient
        {
            get { return null != m_LicenseChecker && 0 == m_LicenseChecker.LicenseStateClient; }
        }

        public static bool LicenseValideCheck
        {
            get { return null != m_LicenseChecker && 0 == m_LicenseChecker.LicenseStateCheck; }
        }

        public static bool LicenseValideCode
        {
            get { return null != m_LicenseChecker && 0 == m_LicenseChecker.LicenseStateCode; }
        }

        public static bool LicenseValideEquip
        {
            get { return null != m_LicenseChecker && 0 == m_LicenseChecker.LicenseStateEquip; }
        }

        /// <summary>
        /// Native clear runs before ReleaseLicense, and it runs even if Init never created a
        /// checker.
        /// </summary>
        public static void Clear()
        {
            OnClear();
            if (null != m_LicenseChecker)
            {
                m_LicenseChecker.ReleaseLicense();
            }
        }

        private static IntPtr StringToPtr(string str)
        {
            // Returns unmanaged memory that stays allocated until Marshal.FreeHGlobal is called on
            // it.
            return Marshal.StringToHGlobalUni(str);
        }

        private static bool OnInit()
        {
            try
            {
                // The native call runs on a thread-pool task, and Result blocks until it finishes;
                // an exception inside the task surfaces as an AggregateException, is caught below,
                // and yields false.
                var worker = Task.Factory.StartNew<bool>(() =>
                {
                    string platformName = IniHelper.GetSetting("StartUp", "PlatformName", WelviVio.LIB.Product.ConfigFile, "");

                    // Only the last folder name of the install location is sent; for example, a
                    // location ending in \Tools gives "Tools".
                    string strInstallDir = new DirectoryInfo(WelviVio.LIB.Product.InstallLocation).Name;

                    // The last field is the local time with a 24-hour clock, as in 2020-01-02
                    // 13:04:05 style text.
                    D ud = new D
                    {
                        a = (uint)WelviVio.LIB.Product.GetEncryptType(),
                        b = (uint)WelviVio.LIB.Product.GetLockType(),
                        c = StringToPtr(platformName),
                        d = StringToPtr("BIMSpace2016"),
                        e = StringToPtr(strInstallDir),
                        f = StringToPtr(WelviVio.LIB.Product.GetSoftWareBuildVer()),
                        g = StringToPtr(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                    };

                    // Picks the library matching process bitness, since a process can only load a
                    // DLL of its own bitness.
                    bool result = System.Environment.Is64BitProcess ? Proxy_64.OnInit(ud) : Proxy_32.OnInit(ud);
                    return result;
                });

                bool result = worker.Result;
                return result;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return false;
        }

        private static bool OnClear()
        {
            try
            {
                var worker = Task.Factory.StartNew<bool>(() => System.Environment.Is64BitProcess ? Proxy_64.OnClear() : Proxy_32.OnClear());
                bool result = worker.Result;
                return result;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return false;
        }
    }
}
