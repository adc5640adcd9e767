// Stand-in for the licence-server client library (Welvivio.Library.LicensePub). No licence server
// can be had here, so every login is refused and there is never a session to log out of.
namespace Welvivio.Library.LicensePub
{
    public class LicensePub
    {
        public enum LockType
        {
        }

        /// <summary>The licensing SDK's code for "no valid licence on this computer".</summary>
        private const int NoLicense = 0x10B;

        public string ErrorDescribe { get; private set; } = string.Empty;

        public int LoginEx(int productId, ref string host)
        {
            ErrorDescribe = "No licence server is reachable at " + host + ".";
            return NoLicense;
        }

        public int BitAnswerLoginEx(string host)
        {
            ErrorDescribe = "No licence server is reachable at " + host + ".";
            return NoLicense;
        }

        public bool Logout()
        {
            ErrorDescribe = "Not logged in.";
            return false;
        }
    }
}
