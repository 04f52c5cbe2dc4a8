namespace OBVATOR.DraraRex
{
    public static class StringExtensions
    {
        /// <summary>
        /// The first <paramref name="length"/> characters, or the whole string when it is shorter.
        /// </summary>
        public static string Left(this string value, int length)
        {
            return value.Length <= length ? value : value.Substring(0, length);
        }

        /// <summary>
        /// The last <paramref name="length"/> characters, or the whole string when it is shorter.
        /// </summary>
        public static string Right(this string value, int length)
        {
            return value.Length <= length ? value : value.Substring(value.Length - length);
        }
    }
}
