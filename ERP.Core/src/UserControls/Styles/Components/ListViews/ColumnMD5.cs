/*
 * Hashes a string with MD5 over its UTF-16 little-endian bytes and returns the digest as uppercase
 * hexadecimal; no state is kept.
 */
using System.Security.Cryptography;
using System.Text;

namespace ERP.Core.UserControls.Styles.Components.ListViews
{
    public static class ColumnMD5
    {
        public static string ToMD5(string str)
        {
			Encoder enc = Encoding.Unicode.GetEncoder();
			// Two bytes per UTF-16 code unit, so str.Length * 2 fits every encoded char exactly; a
			// null str throws here.
			byte[] unicodeText = new byte[str.Length * 2];
			enc.GetBytes(str.ToCharArray(), 0, str.Length, unicodeText, 0, true);
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] result = md5.ComputeHash(unicodeText);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < result.Length; i++)
			{
				// "X2" gives two uppercase hex digits per byte, so the 16-byte digest becomes 32
				// characters.
				sb.Append(result[i].ToString("X2"));
			}
			return sb.ToString();
		}
    }
}
