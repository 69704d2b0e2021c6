using System;
using System.Text;

namespace Fennetix.Common.Core
{
    public static class StringHelper
    {
        public static string Duplicate(string text, int times)
        {
            if (string.IsNullOrEmpty(text) || times <= 0)
            {
                return string.Empty;
            }
            var sb = new StringBuilder(text.Length * times);
            for (int i = 0; i < times; i++)
            {
                sb.Append(text);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The first characters of the text, or the whole text when it is shorter.
        /// </summary>
        public static string Left(this string text, int length)
        {
            if (text == null || text.Length <= length)
            {
                return text;
            }
            return text.Substring(0, Math.Max(length, 0));
        }

        /// <summary>
        /// Pads the text with spaces on both sides to the given width; longer text is returned as is.
        /// </summary>
        public static string AlignCenter(this string text, int width)
        {
            text ??= string.Empty;
            if (text.Length >= width)
            {
                return text;
            }
            int left = (width - text.Length) / 2;
            return text.PadLeft(text.Length + left).PadRight(width);
        }

        /// <summary>
        /// Pads the text with spaces on the left to the given width; longer text is returned as is.
        /// </summary>
        public static string AlignRight(this string text, int width)
        {
            return (text ?? string.Empty).PadLeft(width);
        }
    }
}
