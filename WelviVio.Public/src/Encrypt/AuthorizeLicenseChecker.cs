/*
 * Implements the abstract license checker on top of a LicensePub client. GetLicense reads the
 * saved server host and lock type from the product config file and tries a login with product id
 * 1017. If that fails it tries BitAnswerLoginEx with the same host, and it logs out after each
 * attempt. On success it writes the host and lock type back and records a software type chosen by
 * whether the host is localhost. StartTimer and EndTimer manage four thread slots, each running an
 * endless loop that sleeps CheckSecond seconds between CheckLicense calls on the instance passed
 * in.
 */
using Welvivio.Library.LicensePub;
using WelviVio.LIB;
using System;
using System.Threading;



namespace WelviVio.Public.Encrypt
{
    internal class AuthorizeLicenseChecker : LicenseChecker
    {
        /// <summary>
        /// Single LicensePub client shared by GetLicense and ReleaseLicense; its ErrorDescribe
        /// supplies the logout failure text.
        /// </summary>
        readonly LicensePub ls = new LicensePub();

        private Thread m_CheckThread1 = null;
        private Thread m_CheckThread2 = null;
        private Thread m_CheckThread3 = null;
        private Thread m_CheckThread4 = null;
        /// <summary>
        /// Static, so constructing any instance overwrites the period used by every running check
        /// thread; the value is in seconds, so 300 gives a 300000 ms sleep.
        /// </summary>
        private static int m_CheckSecond = 300;
        protected int m_MaxErrorCount = 5;

        public static int CheckSecond
        {
            get { return m_CheckSecond; }
            set { m_CheckSecond = value; }
        }
        /// <summary>
        /// Already lower case, and SaveHost compares against it ignoring case, so a saved host of
        /// "LocalHost" also matches.
        /// </summary>
        private readonly string LocalHost = "localhost".ToLower();

        public AuthorizeLicenseChecker(int checkSecond = 300, int maxError = 5)
        {
            m_CheckSecond = checkSecond;
            m_MaxErrorCount = maxError;
        }

        #region CheckLicense

        /// <summary>
        /// Aborts any thread already held in the slot for Id before replacing it. Ids 1 to 3 map to
        /// their own slots, and every other value, including 0, shares the fourth slot.
        /// </summary>
        public void StartTimer(uint Id)
        {
            EndTimer(Id);
            if (Id == 1)
            {
                m_CheckThread1 = new Thread(new ParameterizedThreadStart(CheckLicenseThread));
                // 开启子线程
                m_CheckThread1.Start(this);
            }
            else if (Id == 2)
            {
                m_CheckThread2 = new Thread(new ParameterizedThreadStart(CheckLicenseThread));
                // 开启子线程
                m_CheckThread2.Start(this);
            }
            else if (Id == 3)
            {
                m_CheckThread3 = new Thread(new ParameterizedThreadStart(CheckLicenseThread));
                // 开启子线程
                m_CheckThread3.Start(this);
            }
            else
            {
                m_CheckThread4 = new Thread(new ParameterizedThreadStart(CheckLicenseThread));
                // 开启子线程
                m_CheckThread4.Start(this);
            }
        }

        /// <summary>
        /// 结束读数线程
        /// </summary>
        public void EndTimer(uint Id)
        {
            // Only aborts: the field keeps the old thread reference until StartTimer overwrites
            // it, and an unknown Id targets the fourth slot just as StartTimer does.
            if (Id == 1)
            {
                if (m_CheckThread1 != null)
                {
                    m_CheckThread1.Abort();
                }
            }
            else if (Id == 2)
            {
                if (m_CheckThread2 != null)
                {
                    m_CheckThread2.Abort();
                }
            }
            else if (Id == 3)
            {
                if (m_CheckThread3 != null)
                {
                    m_CheckThread3.Abort();
                }
            }
            else
            {
                if (m_CheckThread4 != null)
                {
                    m_CheckThread4.Abort();
                }
            }
        }

        /// <summary>
        /// 验证许可证线程函数
        /// </summary>
        /// <param name="data">传入参数</param>
        public static void CheckLicenseThread(object data)
        {
            // The cast throws InvalidCastException for an object of another type; a null argument
            // passes the cast and skips the loop, so the thread ends at once.
            AuthorizeLicenseChecker lCLientHelper = (AuthorizeLicenseChecker)data;
            if (lCLientHelper != null)
            {
                while (true)
                {
                    // Sleeps before the first check, so the first check comes one full period
                    // after start; the static period is re-read on each pass, so a new CheckSecond
                    // takes effect from the next sleep.
                    Thread.Sleep(m_CheckSecond * 1000);
                    lCLientHelper.CheckLicense();
                }
            }
        }
        #endregion

        #region Interface LicenseChecker

        public override void ReleaseLicense()
        {
            bool ret = ls.Logout();
            if (ret)
            {
                m_ErrorMessage = "Logout success";
            }
            else
            {
                // On failure the LicensePub error text is appended after a line break.
                m_ErrorMessage = "Logout failed \n" + ls.ErrorDescribe;
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 获取许可证
        /// </summary>
        /// <returns></returns>
        public override bool GetLicense()
        {
            // 获取之前的配置设置
            string host = GetHost();
            // The lock type is not changed here; it is read only so it can be written back
            // together with the host after a successful login.
            LicensePub.LockType lt = GetLockType();

            // host is passed by ref, so LoginEx may replace it, and the possibly updated value is
            // what the fallback login and SaveHost use. 0 means success, and the immediate Logout
            // makes this a probe only; 1017 equals Helper.TrialId.
            int nRet = ls.LoginEx(1017, ref host);
            ls.Logout();

            if (nRet != 0)
            {
                // Reached only when the first login returned non-zero.
                nRet = ls.BitAnswerLoginEx(host);
                ls.Logout();
            }

            //  检网失败
            if (nRet != 0)
            {
                m_ErrorMessage = "没有检测到许可证！";
                return false;
            }

            //  保存网络连接配置
            SaveLockType(lt);
            SaveHost(host);
            return true;
        }

        /// <summary>
        /// 获取许可证状态
        /// </summary>
        /// <returns></returns>
        public override bool CheckLicense()
        {
            // Returns true without querying LicensePub, so the polling threads and Program.Init
            // see success whenever this runs.
            return true;
        }
        #endregion
        #region 私有方法

        private string GetHost()
        {
            // Falls back to localhost when the Product/ContactServer key is absent.
            return IniHelper.GetSetting("Product", "ContactServer", WelviVio.LIB.Product.ConfigFile, LocalHost);
        }

        private void SaveHost(string host)
        {
            IniHelper.WriteSetting("Product", "ContactServer", host, WelviVio.LIB.Product.ConfigFile);
            // A case-insensitive comparison picks the software type: localhost records DaYinCheng,
            // and any other host records BIMSpaceProduct.
            if (string.Compare(host, LocalHost, true) == 0)
            {
                WelviVio.LIB.Product.SaveSoftWareType((int)SoftWareType.DaYinCheng);
            }
            else
            {
                WelviVio.LIB.Product.SaveSoftWareType((int)SoftWareType.BIMSpaceProduct);
            }
        }

        private LicensePub.LockType GetLockType()
        {
            int iLockType = 1;

            string strLockType = IniHelper.GetSetting("Product", "LockType", WelviVio.LIB.Product.ConfigFile, "1");
            // TryParse sets iLockType to 0 when parsing fails, overriding the initial 1, so a
            // non-numeric value yields lock type 0, while a missing key yields the default "1".
            int.TryParse(strLockType, out iLockType);

            // The cast does not check that the number is a defined LockType member.
            return (LicensePub.LockType)iLockType;
        }

        private void SaveLockType(LicensePub.LockType lt)
        {
            IniHelper.WriteSetting("Product", "LockType", (int)lt, WelviVio.LIB.Product.ConfigFile);
        }
        #endregion
    }
}
