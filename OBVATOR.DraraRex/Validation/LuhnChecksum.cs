/*
 * Checks a digit string with the Luhn mod-10 algorithm, treating the last character as the check
 * digit.
 */
using System.Globalization;

namespace OBVATOR.DraraRex.Validation
{
    public static class LuhnChecksum
    {
        /// <summary>
        /// Walks leftward from the second-to-last character, doubling that digit and every second
        /// one after it. It then derives the expected check digit and compares it with the last
        /// character. For example, for "59" the 5 doubles to 10, so the sum is 1 and the check
        /// digit must be 9. A non-digit in the last place is never parsed and fails with the
        /// checksum message.
        /// </summary>
        public static bool Validate(string number, out string errorText)
        {
            errorText = "";
            int sum = 0;
            for (int i = number.Length - 2; i >= 0; i--)
            {
                int d;
                if (!int.TryParse(number.Substring(i, 1), out d))
                {
                    errorText = "Får endast innehålla siffror.";
                    return false;
                }

                // Double every other digit
                if ((number.Length - i) % 2 == 0)
                {
                    d *= 2;
                }
                // Adding tens and units gives the digit sum of a doubled value: 7 doubles to 14
                // and adds 1 + 4 = 5.
                sum += d % 10;
                sum += d / 10;
            }
            // The final % 10 makes a sum already divisible by 10 give check digit 0 instead of 10.
            sum = (10 - (sum % 10)) % 10;
            if (string.CompareOrdinal(sum.ToString(CultureInfo.InvariantCulture), number.Substring(number.Length - 1, 1)) != 0)
            {
                errorText = "Felaktigt nummer. (Stämmer inte med sin kontrollsiffra)";
                return false;
            }
            return true;
        }
    }
}
