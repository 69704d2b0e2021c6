/*
 * Computes SHA-256 over a string's UTF-8 bytes and renders the 32-byte digest in three forms.
 * HashSHA_Base64 gives Base64, HashSHA_Hex gives lowercase hex, and HashSHA_UTF8 decodes the raw
 * bytes as UTF-8 text. All three go through HashSHA.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Fennetix.Common.Desktop
{
    internal class HashUtil
    {
        public static string HashSHA_Base64(string datos)
        {
            return Convert.ToBase64String(HashSHA(datos));
        }

        public static string HashSHA_UTF8(string datos)
        {
            return Encoding.UTF8.GetString(HashSHA(datos));
        }

        public static string HashSHA_Hex(string datos)
        {
            // BitConverter produces pairs like "AB-CD". Removing the dashes and lowercasing yields
            // 64 hex characters for the 32-byte digest.
            return BitConverter.ToString(HashSHA(datos)).Replace("-", "").ToLower();
        }

        public static byte[] HashSHA(string datos)
        {
            // A null string throws ArgumentNullException from GetBytes.
            byte[] datosBytes = Encoding.UTF8.GetBytes(datos);
            return SHA256.Create().ComputeHash(datosBytes);
        }

        public static void PrintByteArray(byte[] array)
        {
            var sb = new StringBuilder();
            foreach (var t in array)
            {
                sb.Append(t.ToString("x2"));
            }
        }
    }
}
