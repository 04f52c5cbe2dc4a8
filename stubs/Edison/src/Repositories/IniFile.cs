// Stand-in for Edison's INI file reader ([Section] lines and Key=Value lines; names compared
// without regard to case, as Windows does).
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Edison.Repositories.Potens
{
    public interface IIniFile
    {
    }

    public class IniFile : IIniFile
    {
        public string[] SectionNames(string file)
        {
            return File.ReadAllLines(file, Encoding.Default).Select(l => l.Trim())
                .Where(_isSection).Select(l => l.Substring(1, l.Length - 2).Trim()).ToArray();
        }

        /// <summary>
        /// The value of the key in the section, "" when either is missing.
        /// </summary>
        public string ReadString(string file, string section, string key)
        {
            string current = null;
            foreach (var line in File.ReadAllLines(file, Encoding.Default).Select(l => l.Trim()))
            {
                var equals = line.IndexOf('=');
                if (_isSection(line))
                    current = line.Substring(1, line.Length - 2).Trim();
                else if (equals > 0 && _same(current, section) && _same(line.Substring(0, equals).Trim(), key))
                    return line.Substring(equals + 1).Trim();
            }
            return "";
        }

        static bool _isSection(string line)
        {
            return line.StartsWith("[") && line.EndsWith("]");
        }

        static bool _same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
