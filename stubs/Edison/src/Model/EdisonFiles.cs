// Part of the stand-in for Edison's data library: reads and writes the columns of the data
// folder's semicolon-separated register files (UTF-8, dates yyyy-MM-dd, invariant numbers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Edison.Model
{
    internal static class EdisonFiles
    {
        internal static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// The non-empty lines of the file split into columns; a missing file is an empty register.
        /// </summary>
        internal static IEnumerable<string[]> Rows(string path)
        {
            if (!File.Exists(path)) return new string[0][];
            return File.ReadAllLines(path, Encoding.UTF8).Where(l => l.Trim() != "").Select(l => l.Split(';')).ToList();
        }

        internal static DateTime Date(string text)
        {
            return DateTime.ParseExact(text, "yyyy-MM-dd", Invariant);
        }

        internal static DateTime? OptionalDate(string text)
        {
            return text == "" ? (DateTime?)null : Date(text);
        }

        internal static decimal Decimal(string text)
        {
            return decimal.Parse(text, Invariant);
        }

        internal static string Text(DateTime? date)
        {
            return date.HasValue ? date.Value.ToString("yyyy-MM-dd", Invariant) : "";
        }

        /// <summary>
        /// A value as a column: separators and line breaks would split the record, so they are
        /// replaced.
        /// </summary>
        internal static string Text(string value)
        {
            return (value ?? "").Replace(';', ',').Replace('\r', ' ').Replace('\n', ' ');
        }
    }
}
