using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace HashCheck
{
    /// <summary>A file's fingerprint (the add-in's backup rvt, TorteTra's model file).</summary>
    public static class Md5Gen
    {
        /// <summary>The file's MD5 as 32 lowercase hex digits; "" when the file cannot be read.</summary>
        public static string Create(string path)
        {
            if (!File.Exists(path)) return "";
            using (var md5 = MD5.Create())
            using (var file = File.OpenRead(path))
                return string.Concat(md5.ComputeHash(file).Select(b => b.ToString("x2")));
        }
    }
}
