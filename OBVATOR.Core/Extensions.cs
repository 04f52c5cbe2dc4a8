using System;
using System.Collections.Generic;
using System.Text;

namespace OBVATOR.Core
{
    public static class Extensions
    {
        public static void Each<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        public static StringBuilder AppendFormatLine(this StringBuilder builder, string format, params object[] args)
        {
            return builder.AppendFormat(format, args).AppendLine();
        }

        /// <summary>
        /// Appends the formatted line only when <paramref name="value"/> is not zero; the value is the
        /// format's first argument.
        /// </summary>
        public static StringBuilder AppendLineIfValueNonZero(this StringBuilder builder, string format, int value, params object[] args)
        {
            if (value == 0) return builder;
            var all = new object[args.Length + 1];
            all[0] = value;
            args.CopyTo(all, 1);
            return builder.AppendFormatLine(format, all);
        }
    }
}
