/*
 * String helpers: parsing with fallback defaults, generic conversion through component-model type
 * converters, left and right substrings, joining, formatting, saving to a file, and bumping a
 * trailing numeric suffix in parentheses.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace System.Text
{
    public static class StringExternsion
    {
        /// <summary>
        /// Any text int.TryParse rejects, null included, yields def: "abc" with def 5 gives 5.
        /// </summary>
        public static int ToInt(this string str, int def = 0)
        {
            if (int.TryParse(str, out int i))
                return i;
            return def;
        }
        public static double ToDouble(this string str, double def = 0)
        {
            if (double.TryParse(str, out double d))
                return d;
            return def;
        }
        /// <summary>
        /// Accepts "true" or "false" in any case, then integers: "0" gives false, "5" gives true;
        /// anything else gives def.
        /// </summary>
        public static bool ToBool(this string str, bool def = false)
        {
            if (bool.TryParse(str, out bool b))
                return b;
            if (int.TryParse(str, out int i))
                return i != 0;
            return def;
        }

        /// <summary>
        /// Empty or whitespace-only text returns defValue before any conversion; any conversion
        /// exception, including one from a type with no usable converter, also yields defValue.
        /// </summary>
        public static T ToValue<T>(this string str, T defValue)
        {
            string text = str.Trim();
            if (string.IsNullOrEmpty(text))
                return defValue;
            try
            {
                TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(T));
                return (T)typeConverter.ConvertFrom(str);
            }
            catch (Exception)
            {
                return defValue;
            }
        }

        public static string Left(this string str, int length)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            return (str.Length > length) ? str.Substring(0, length) : str;
        }

        public static string Right(this string str, int length)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            // Keeps the last length characters: "abcdef" with 2 gives "ef"; strings no longer than
            // length come back whole.
            return (str.Length > length) ? str.Substring(str.Length - length) : str;
        }

        /// <summary>
        /// Joins the builder's individual characters, so "abc" with "," gives "a,b,c"; a null
        /// builder gives an empty string.
        /// </summary>
        public static string Join(this StringBuilder sb, string seperator)
        {
            if (sb == null)
                return string.Empty;
            var strs = new System.Collections.Generic.List<string>();
            for (int i = 0; i < sb.Length; i++)
            {
                strs.Add(sb[i].ToString());
            }

            return string.Join(seperator, strs.ToArray());
        }


        public static string Join(this IEnumerable<string> strs, string seperator)
        {
            return (strs != null && strs.Any()) ? string.Join(seperator, strs.ToArray()) : string.Empty;
        }

        public static string Format(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static void SaveToFile(this string contents, string fileName)
        {
            // WriteAllText replaces any existing file with these contents.
            System.IO.File.WriteAllText(fileName, contents);
        }

        /// <summary>
        /// Increments a trailing "(n)" or appends "(1)": "name" becomes "name(1)", "name(1)"
        /// becomes "name(2)", and "name(x)" becomes "name(x)(1)" because x is not an integer.
        /// </summary>
        public static string Upgrade(this string str)
        {
            string result = string.Format("{0}(1)", str);
            if (!str.EndsWith(")"))
                return result;
            int pos = str.LastIndexOf('(');
            if (pos == -1)
                return result;
            // Takes the text between the last '(' and the final ')': for "a(12)", pos is 1 and the
            // length 5-1-2=2 gives "12".
            string fileBaseName = str.Substring(pos + 1, str.Length - pos - 2);
            string oldName = str.Substring(0, pos);
            int index = 1;
            if (!int.TryParse(fileBaseName, out index))
                return result;
            return string.Format("{0}({1})", oldName, index + 1);
        }

    }
}
