/*
 * Reads and writes INI settings by scanning the whole file as UTF-8 lines. Section and key names
 * match ignoring case, and spaces around them are trimmed. GetSetting returns the first match.
 * WriteSetting rewrites the first matching key in the first matching section, or inserts a new
 * line, and then writes the whole file back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WelviVio.LIB
{
    /// <summary>
    /// 读写ini配置文件（[节]、键=值）
    /// </summary>
    public static class IniHelper
    {
        /// <summary>
        /// 读取键值；文件、节或键不存在时返回默认值
        /// </summary>
        public static string GetSetting(string section, string key, string file, string def)
        {
            if (!File.Exists(file)) return def;

            string current = null;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Lines before any header leave current null, so they never match a named
                    // section.
                    current = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int eq = line.IndexOf('=');
                // Skips lines with no '=' and lines starting with '=', as well as ';' comment
                // lines.
                if (eq <= 0 || line.StartsWith(";")) continue;
                if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    // The value is everything after the first '=', so "a = b=c" gives "b=c".
                    return line.Substring(eq + 1).Trim();
                }
            }
            return def;
        }

        public static int GetIntSetting(string section, string key, string file, int def)
        {
            int value;
            // A null default means a missing value or one that is not a number falls back to def.
            // For example, "x= 12 " is trimmed to "12" and gives 12.
            return int.TryParse(GetSetting(section, key, file, null), out value) ? value : def;
        }

        public static void WriteSetting(string section, string key, int value, string file)
        {
            WriteSetting(section, key, value.ToString(), file);
        }

        /// <summary>
        /// 写入键值；节或键不存在时添加
        /// </summary>
        public static void WriteSetting(string section, string key, string value, string file)
        {
            var lines = new List<string>(File.Exists(file) ? File.ReadAllLines(file, Encoding.UTF8) : new string[0]);
            int sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // The next header ends the matching section, so only the first matching
                    // section is searched.
                    if (inSection) break;
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    // The insert point starts just below the header, so in an empty section the
                    // key goes right under it.
                    if (inSection) sectionEnd = i + 1;
                    continue;
                }
                if (!inSection) continue;
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    // The whole line is replaced, so its old spacing is lost and the key is
                    // written as the caller spelled it.
                    lines[i] = key + "=" + value;
                    File.WriteAllLines(file, lines, Encoding.UTF8);
                    return;
                }
                // Moves the insert point past each non-blank line, so a new key lands after the
                // section's last entry and before any trailing blank lines.
                if (line.Length > 0) sectionEnd = i + 1;
            }

            if (sectionEnd < 0)
            {
                // A missing section is appended at the end of the file, with the key placed under
                // it.
                lines.Add("[" + section + "]");
                sectionEnd = lines.Count;
            }
            lines.Insert(sectionEnd, key + "=" + value);
            File.WriteAllLines(file, lines, Encoding.UTF8);
        }
    }
}
