// Stands in for CommandLineParser 1.x's parser and option attributes; NuGet serves only
// CommandLineParser 2.x, which dropped this API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CommandLine
{
    /// <summary>
    /// Binds an option field to <c>-shortName</c> and <c>--longName</c>; a bool field is a switch,
    /// any other field takes the next argument as its value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class OptionAttribute : Attribute
    {
        public OptionAttribute(string shortName, string longName)
        {
            ShortName = shortName;
            LongName = longName;
        }

        public string ShortName { get; private set; }
        public string LongName { get; private set; }
        public bool Required { get; set; }
        public string HelpText { get; set; }
    }

    /// <summary>
    /// Marks the method that returns the help text written when parsing fails.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class HelpOptionAttribute : Attribute
    {
        public string HelpText { get; set; }
    }

    public class CommandLineParser
    {
        /// <summary>
        /// Sets the option fields from the arguments; an unknown option, a missing value or a
        /// missing required option writes the help to <paramref name="helpWriter"/> and gives false.
        /// </summary>
        public bool ParseArguments(string[] args, object options, TextWriter helpWriter)
        {
            var fields = options.GetType().GetFields()
                .Where(f => f.IsDefined(typeof(OptionAttribute), false))
                .ToDictionary(f => f, f => (OptionAttribute)Attribute.GetCustomAttribute(f, typeof(OptionAttribute)));
            var given = new HashSet<FieldInfo>();
            for (var i = 0; i < args.Length; i++)
            {
                var field = fields.Keys.FirstOrDefault(f => args[i] == "-" + fields[f].ShortName || args[i] == "--" + fields[f].LongName);
                var isSwitch = field != null && field.FieldType == typeof(bool);
                if (field == null || (!isSwitch && i + 1 == args.Length))
                {
                    return _writeHelp(options, helpWriter);
                }
                field.SetValue(options, isSwitch ? true : Convert.ChangeType(args[++i], field.FieldType));
                given.Add(field);
            }
            if (fields.Any(f => f.Value.Required && !given.Contains(f.Key)))
            {
                return _writeHelp(options, helpWriter);
            }
            return true;
        }

        static bool _writeHelp(object options, TextWriter helpWriter)
        {
            var helpMethod = options.GetType().GetMethods().FirstOrDefault(m => m.IsDefined(typeof(HelpOptionAttribute), false));
            if (helpMethod != null)
            {
                helpWriter.WriteLine(helpMethod.Invoke(options, null));
            }
            return false;
        }
    }
}
