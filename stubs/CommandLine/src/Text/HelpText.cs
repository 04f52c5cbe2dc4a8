// Stands in for CommandLineParser 1.x's help text builder (CommandLine.Text); NuGet serves only
// CommandLineParser 2.x, which dropped this API.
using System;
using System.Linq;
using System.Text;

namespace CommandLine.Text
{
    /// <summary>
    /// Program name and version, the first line of the help.
    /// </summary>
    public class HeadingInfo
    {
        readonly string _programName;
        readonly string _version;

        public HeadingInfo(string programName, string version)
        {
            _programName = programName;
            _version = version;
        }

        public override string ToString()
        {
            return _programName + " " + _version;
        }
    }

    public class CopyrightInfo
    {
        readonly string _author;
        readonly int _fromYear;
        readonly int _toYear;

        public CopyrightInfo(string author, int fromYear, int toYear)
        {
            _author = author;
            _fromYear = fromYear;
            _toYear = toYear;
        }

        public override string ToString()
        {
            return string.Format("Copyright (C) {0}-{1} {2}", _fromYear, _toYear, _author);
        }
    }

    /// <summary>
    /// The help screen: heading, copyright, the lines before the options, then one line per option
    /// of the options object.
    /// </summary>
    public class HelpText
    {
        readonly HeadingInfo _heading;
        readonly StringBuilder _preOptions = new StringBuilder();
        readonly StringBuilder _options = new StringBuilder();

        public HelpText(HeadingInfo heading)
        {
            _heading = heading;
        }

        public CopyrightInfo Copyright { get; set; }

        public void AddPreOptionsLine(string line)
        {
            _preOptions.AppendLine(line);
        }

        public void AddOptions(object options)
        {
            var type = options.GetType();
            var lines = type.GetFields()
                .Select(f => (OptionAttribute)Attribute.GetCustomAttribute(f, typeof(OptionAttribute)))
                .Where(o => o != null)
                .Select(o => new[] { "-" + o.ShortName + ", --" + o.LongName, (o.Required ? "Required. " : "") + o.HelpText })
                .Concat(type.GetMethods()
                    .Select(m => (HelpOptionAttribute)Attribute.GetCustomAttribute(m, typeof(HelpOptionAttribute)))
                    .Where(o => o != null)
                    .Select(o => new[] { "--help", o.HelpText }))
                .ToList();
            // The first column is padded to the longest option name plus four, and each help text
            // stays on one line however long, where CommandLineParser's own HelpText wraps lines
            // at its maximum display width.
            var width = lines.Max(l => l[0].Length) + 4;
            foreach (var line in lines)
            {
                _options.AppendLine("  " + line[0].PadRight(width) + line[1]);
            }
        }

        public override string ToString()
        {
            return _heading + Environment.NewLine + Copyright + Environment.NewLine + _preOptions
                + Environment.NewLine + _options;
        }

        public static implicit operator string(HelpText helpText)
        {
            return helpText.ToString();
        }
    }
}
