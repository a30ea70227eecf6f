using System;
using System.Collections.Generic;
using System.IO;

namespace FenvoVel
{
    /// <summary>
    /// INI file access in managed code, as the Windows profile calls behave: section and key names
    /// are case-insensitive, a missing file, section or key reads as 0 / "", and a write creates
    /// whatever is missing.
    /// </summary>
    public static class Profile
    {
        public static int ReadIntValue(string section, string key, string path)
        {
            int value;
            int.TryParse(ReadStringValue(section, key, path), out value);
            return value;
        }

        public static string ReadStringValue(string section, string key, string path)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            string[] lines = File.ReadAllLines(path);
            int end;
            int i = FindKey(lines, section, key, out end);
            return i < 0 ? "" : lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
        }

        public static void WriteIntValue(string section, string key, int value, string path)
        {
            WriteStringValue(section, key, value.ToString(), path);
        }

        public static void WriteStringValue(string section, string key, string value, string path)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
            int end;
            int i = FindKey(lines, section, key, out end);
            if (i >= 0)
            {
                lines[i] = key + "=" + value;
            }
            else if (end >= 0)
            {
                lines.Insert(end, key + "=" + value);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Returns the line of key inside section, or -1. end is the line after the section's last
        /// non-blank line (where a new key goes), or -1 when the section is missing.
        /// </summary>
        private static int FindKey(IList<string> lines, string section, string key, out int end)
        {
            end = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        end = i + 1;
                    }
                }
                else if (inSection && line.Length > 0)
                {
                    end = i + 1;
                    int eq = line.IndexOf('=');
                    if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
