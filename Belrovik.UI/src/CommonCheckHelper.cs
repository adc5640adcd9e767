/*
 * Static format checks on contact details: each method returns false for null, and otherwise tests
 * the whole string against an anchored pattern.
 */
using System.Text.RegularExpressions;

namespace Belrovik.UI
{
    /// <summary>
    /// 报建信息的格式校验
    /// </summary>
    public static class CommonCheckHelper
    {
        /// <summary>电子邮箱，如 name@example.com</summary>
        public static bool IsEmail(string text)
        {
            return text != null && Regex.IsMatch(text, @"^[\w.+-]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)+$");
        }

        /// <summary>固定电话：区号3-4位（可带“-”）加7-8位号码，可带分机号，如 025-83456789、02583456789-123</summary>
        public static bool IsTel(string text)
        {
            // The area code is 0 plus two or three digits, so 025-83456789 passes and 25-83456789
            // fails.
            return text != null && Regex.IsMatch(text, @"^0\d{2,3}-?\d{7,8}(-\d{1,6})?$");
        }

        /// <summary>手机号：1开头的11位数字，如 13912345678</summary>
        public static bool IsMobile(string text)
        {
            return text != null && Regex.IsMatch(text, @"^1[3-9]\d{9}$");
        }
    }
}
