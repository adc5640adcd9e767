/*
 * Wraps a native export that returns JSON and error text through output pointers, and copies both
 * into managed strings alongside the native success flag.
 */
using System.Runtime.InteropServices;

namespace HYImportAxisCSharp
{
    public class HYImportAxisCSharp
    {
        [DllImport("HYImportAxis.dll", EntryPoint = "ImportAxisDataForUnicodeChar", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe bool ImportAxisDataCpp(char** szJson, char** szError);

        public static unsafe bool ImportAxisData(out string szJson, out string szError)
        {
            // Both pointers start null so that new string yields an empty string if the native
            // side leaves one unset.
            char* szOutJsonRaw = null;
            char* szOutErrorRaw = null;
            bool bSuc = ImportAxisDataCpp(&szOutJsonRaw, &szOutErrorRaw);

            szJson = new string(szOutJsonRaw);
            szError = new string(szOutErrorRaw);

            return bSuc;
        }

    }
}
