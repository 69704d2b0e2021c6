namespace ERP.Core
{
    public static class StringCaseExtensions
    {
        /// <summary>
        /// The text with its first letter in upper case (e.g. "lunedì 03" gives "Lunedì 03"); null
        /// and empty text are returned as they are.
        /// </summary>
        public static string Capitalize(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            return char.ToUpper(text[0]) + text.Substring(1);
        }
    }
}
