/*
 * Encrypts strings with Triple DES using a fixed key and IV and returns the ciphertext as
 * uppercase hex; Decrypt reverses this. Text is converted to UTF-16 bytes before encryption and
 * decoded the same way after decryption. Both directions use the provider's default CBC mode with
 * PKCS7 padding, which FlushFinalBlock adds or strips.
 */
using System;
using System.Linq;
using System.Text;

namespace WelviVio.Public.Encrypt
{
    public static class HYStringEncryptUtility
    {
        public static string Decrypt(string str)
        {
            System.Security.Cryptography.TripleDESCryptoServiceProvider des = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            int i;
            // Parses the hex two characters per byte; an odd trailing character is ignored, so
            // "0A1" gives the single byte 0x0A. A null str throws.
            byte[] buff = new byte[str.Length / 2];
            for (i = 0; i < str.Length / 2; i++) buff[i] = Convert.ToByte(Convert.ToInt32(str.Substring(i * 2, 2), 16));
            des.Key = Convert.FromBase64String("TRIPLEDES_KEY_BASE64_PLACEHOLDER");
            des.IV = Convert.FromBase64String("TRIPLEDES_IV_BASE64_PLACEHOLDER");
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream decStream = new System.Security.Cryptography.CryptoStream(ms, des.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            decStream.Write(buff, 0, buff.Length);
            decStream.FlushFinalBlock();
            // Decodes as UTF-16 to match Encrypt; a wrong key or altered data makes
            // FlushFinalBlock throw CryptographicException.
            return System.Text.Encoding.Unicode.GetString(ms.ToArray());
        }

        public static string Encrypt(string str)
        {
            System.Security.Cryptography.TripleDESCryptoServiceProvider des = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            byte[] buff = Encoding.Unicode.GetBytes(str);
            des.Key = Convert.FromBase64String("TRIPLEDES_KEY_BASE64_PLACEHOLDER");
            des.IV = Convert.FromBase64String("TRIPLEDES_IV_BASE64_PLACEHOLDER");
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream encStream = new System.Security.Cryptography.CryptoStream(ms, des.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            encStream.Write(buff, 0, buff.Length);
            encStream.FlushFinalBlock();
            StringBuilder result = new StringBuilder();
            // Each byte becomes two uppercase hex digits; the ciphertext is padded to a multiple
            // of 8 bytes, so even an empty input yields one block, that is 16 hex characters.
            foreach (byte bt in ms.ToArray()) result.AppendFormat("{0:X2}", bt);
            return result.ToString();
        }
    }
}
