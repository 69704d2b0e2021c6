using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace ERP.Domain.Components
{
    /// <summary>
    /// Password helpers shared by the sign-in (ERP.Database.Authentication) and the user screens:
    /// salts, salted SHA-256 hashes and SecureString reads. Kept here, in the lowest part that uses
    /// it.
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// A random salt of the given number of bytes, as Base64.
        /// </summary>
        public static string Salt(int size)
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(size));
        }

        /// <summary>
        /// Base64 SHA-256 of the password, preceded by the salt when useSalt is set.
        /// </summary>
        public static string Hash(SecureString password, bool useSalt, string salt)
        {
            return DecryptSecureString(password, plain =>
            {
                var text = (useSalt ? salt ?? string.Empty : string.Empty) + plain;
                return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
            });
        }

        /// <summary>
        /// True when both hold the same characters.
        /// </summary>
        public static bool IsEqualTo(SecureString first, SecureString second)
        {
            return DecryptSecureString(first, a => DecryptSecureString(second, b => a == b));
        }

        /// <summary>
        /// Hands the plain text to the reader and frees the unmanaged copy afterwards.
        /// </summary>
        public static T DecryptSecureString<T>(SecureString value, Func<string, T> reader)
        {
            if (value == null)
                return reader(string.Empty);

            var pointer = IntPtr.Zero;
            try
            {
                pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
                return reader(Marshal.PtrToStringUni(pointer) ?? string.Empty);
            }
            finally
            {
                if (pointer != IntPtr.Zero)
                    Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
