/*
 * Validates an optional OCR reference: null or empty counts as valid, otherwise the length must be
 * 2 to 25 characters and the Luhn check must pass.
 */
namespace OBVATOR.DraraRex.Validation
{
    public static class OcrValidator
    {
        public static bool Validate(string ocr, out string errorText)
        {
            errorText = "";
            if (string.IsNullOrEmpty(ocr))
            {
                return true;
            }
            if (ocr.Length < 2 || ocr.Length > 25)
            {
                errorText = "Felaktigt antal tecken.";
                return false;
            }
            return LuhnChecksum.Validate(ocr, out errorText);
        }
    }
}
