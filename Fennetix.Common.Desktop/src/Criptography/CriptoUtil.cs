/*
 * Encrypts strings with AES and returns them as Base64, deriving the key and IV from a password
 * through PBKDF2 (Rfc2898DeriveBytes). The string overload of EncryptAES creates a random salt,
 * derives the key and IV, encrypts through the byte overload and prepends the salt. The string
 * overload of DecryptAES splits the salt back off, derives the same key and IV, and decrypts
 * through the byte overload. Both sides must agree on salt size, derivation order and iteration
 * count, or decryption fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Fennetix.Common.Desktop.Criptography
{
    public class CriptoUtil
    {


        /// <summary>
        /// This length is used twice: once for the salt generated at encryption and once for the
        /// number of leading bytes stripped at decryption. Changing it makes existing ciphertexts
        /// unreadable.
        /// </summary>
        private static readonly int _saltSize = 32;

        public static string EncryptAES(string plainText, string password)
        {            
            if (string.IsNullOrEmpty(plainText))
            {
                // Empty text is rejected as well, and is still reported as ArgumentNullException.
                throw new ArgumentNullException("plainText");
            }

            if (string.IsNullOrEmpty(password)) {
                throw new ArgumentNullException("password");
            }

            // This constructor generates a fresh random salt of the given size and uses the
            // class's default iteration count, so encrypting the same text twice gives different
            // output.
            using (Rfc2898DeriveBytes passwordCipher = new Rfc2898DeriveBytes(password, _saltSize))
            {
                byte[] salt = passwordCipher.Salt;
                // Successive GetBytes calls continue one derived stream, so the key is the first
                // 32 bytes (AES-256) and the IV the next 16. DecryptAES must request them in the
                // same order.
                byte[] key = passwordCipher.GetBytes(32);
                byte[] iv = passwordCipher.GetBytes(16);

                byte[] encryptedBytes = EncryptAES(plainText, key, iv);

                // Output layout is the salt followed by the ciphertext. For example, 5 ASCII
                // characters pad to one 16-byte block (CBC with PKCS7 by default), giving 32 + 16
                // = 48 bytes, which is 64 Base64 characters.
                encryptedBytes = salt.Concat(encryptedBytes).ToArray();                

                return Convert.ToBase64String(encryptedBytes);
            }

        }

        /// <summary>
        /// The caller supplies the key and IV directly. The key must be 16, 24 or 32 bytes and the
        /// IV 16 bytes, or CreateEncryptor throws.
        /// </summary>
        public static byte[] EncryptAES(string plainText, byte[] keyBytes, byte[] ivBytes)
        {
            if (plainText == null || plainText.Length == 0)
            {
                throw new ArgumentNullException("plainText");
            }

            if (keyBytes == null || keyBytes.Length == 0)
            {
                throw new ArgumentNullException("keyBytes");
            }

            if (ivBytes == null || ivBytes.Length == 0)
            {
                throw new ArgumentNullException("ivBytes");
            }


            byte[] encrypted;
            // Create an Aes object
            // with the specified key and IV.
            using (AesManaged aes = new AesManaged())
            {
                
                // Create an encryptor to perform the stream transform.
                using (ICryptoTransform encryptor = aes.CreateEncryptor(keyBytes, ivBytes))
                {
                    // Create the streams used for encryption.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {                        
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            // StreamWriter encodes the text as UTF-8, which the StreamReader on
                            // the decrypt side decodes by default.
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                //Write all data to the stream.
                                swEncrypt.Write(plainText);
                            }
                        }
                        // Read only after the inner streams are disposed, because disposing the
                        // CryptoStream writes the final padded block. ToArray still works on the
                        // closed MemoryStream.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        public static string DecryptAES(string ciphertext, string key)
        {
            if (string.IsNullOrEmpty(ciphertext))
            {
                throw new ArgumentNullException("ciphertext");
            }

            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            // Input that is not valid Base64 throws FormatException here.
            byte[] cipherTextBytes = Convert.FromBase64String(ciphertext);

            // The first 32 bytes are the salt. If the input has 32 bytes or fewer, cipherBytes
            // comes out empty and the byte overload throws ArgumentNullException.
            byte[] saltBytes = cipherTextBytes.Take(_saltSize).ToArray();
            byte[] cipherBytes = cipherTextBytes.Skip(_saltSize).ToArray();

            // Reusing the stored salt with the same default iteration count reproduces the exact
            // key and IV used at encryption.
            using (Rfc2898DeriveBytes passwordCipher = new Rfc2898DeriveBytes(key, saltBytes))
            {
                byte[] keyBytes = passwordCipher.GetBytes(32);
                byte[] ivBytes = passwordCipher.GetBytes(16);
                return DecryptAES(cipherBytes, keyBytes, ivBytes, saltBytes);
            }
        }

        /// <summary>
        /// Decrypts with the given key and IV. A wrong key or corrupted data normally surfaces as a
        /// CryptographicException (bad padding) while ReadToEnd runs.
        /// </summary>
        public static string DecryptAES(byte[] cipherTextBytes, byte[] keyBytes, byte[] ivBytes, byte[] saltBytes = null)
        {
            if (cipherTextBytes == null || cipherTextBytes.Length == 0)
            {
                throw new ArgumentNullException("cipherTextBytes");
            }

            if (keyBytes == null || keyBytes.Length == 0)
            {
                throw new ArgumentNullException("keyBytes");
            }

            if (ivBytes == null || ivBytes.Length == 0)
            {
                throw new ArgumentNullException("ivBytes");
            }

            string plaintext = null;

            using (AesManaged aes = new AesManaged())
            {                
                using (ICryptoTransform decryptor = aes.CreateDecryptor(keyBytes, ivBytes))
                {
                    
                    using (MemoryStream msDecrypt = new MemoryStream(cipherTextBytes))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // Read the decrypted bytes from the decrypting stream and place them in a string.
                                plaintext = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }

            return plaintext;
        }
    }
}
