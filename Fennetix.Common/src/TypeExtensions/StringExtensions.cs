namespace Fennetix.Common.TypeExtensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when the text holds a letter of the Arabic script (in which Persian is written).
        /// </summary>
        public static bool HasPersian(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            foreach (char c in text)
            {
                if ((c >= '\u0600' && c <= '\u06FF') || (c >= '\u0750' && c <= '\u077F')
                    || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF'))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
