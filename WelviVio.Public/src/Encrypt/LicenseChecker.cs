/*
 * Defines product id constants and the abstract base for license checkers. Derived classes
 * implement obtain, check and release, and they report through protected state fields and an error
 * message that the base exposes read-only. The four state codes start at -1, and Program treats
 * only 0 as valid.
 */
using System;

namespace WelviVio.Public.Encrypt
{
    static class Helper
    {
        public const string ProductName = "HYBIM";

        #region Product Ids
        /// <summary>
        /// Same value as the id hard-coded in AuthorizeLicenseChecker.GetLicense;
        /// Program.GetProductId returns it for software type 1.
        /// </summary>
        public const uint TrialId = 1017;
        public const uint MEPId = 35;
        public const uint FamliyLeaderId = 31;
        public const uint ArchId = 30;
        public const uint DecId = 32;
        public const uint SupportId = 29;
        public const uint UtilityTunnelId = 27;
        #endregion
    }

    internal abstract class LicenseChecker
    {
        #region Properties

        public uint ProductId { get; set; }
        public string ProductName { get; set; }

        protected int m_nLicenseStateClient = -1;
        public int LicenseStateClient
        {
            get { return m_nLicenseStateClient; }
        }

        protected int m_nLicenseStateCheck = -1;
        public int LicenseStateCheck
        {
            get { return m_nLicenseStateCheck; }
        }

        protected int m_nLicenseStateCode = -1;
        public int LicenseStateCode
        {
            get { return m_nLicenseStateCode; }
        }

        protected int m_nLicenseStateEquip = -1;
        public int LicenseStateEquip
        {
            get { return m_nLicenseStateEquip; }
        }

        protected string m_ErrorMessage;
        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
        }
        #endregion

        #region Events

        /// <summary>
        /// A public field rather than an event, so callers can overwrite it as well as subscribe;
        /// Program.Init adds its handler with +=.
        /// </summary>
        public EventHandler LicenseError;

        /// <summary>
        /// productId is not used; handlers receive this checker as sender and null event args.
        /// </summary>
        protected void OnLicenseError(uint productId)
        {
            if (null != LicenseError)
            {
                LicenseError(this, null);
            }
        }
        #endregion

        #region Methods

        public abstract bool GetLicense();
        public abstract bool CheckLicense();

        public abstract void ReleaseLicense();

        #endregion
    }
}
