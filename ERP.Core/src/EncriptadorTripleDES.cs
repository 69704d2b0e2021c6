/*
 * Encrypts and decrypts text with Triple DES in ECB mode, turning ASCII text into Base64 and back.
 * The key is the MD5 hash of the UTF-16 bytes of the key string given to the constructor, and it
 * is recomputed on every call. The static helpers build a new instance for each call, so no state
 * carries over between them. Null, empty or whitespace-only input gives an empty string in both
 * directions.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ERP.Core
{
    public class EncriptadorTripleDES
    {
        private TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
        private MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
        /// <summary>
        /// The only constructor always overwrites this value, so encryption always uses the
        /// caller's key.
        /// </summary>
        private string myKey = "<encryption-key>"; 



        public EncriptadorTripleDES(string clave)
        {
            myKey = clave;
        }

        public string Encriptar(string texto)
        {
            string result = null;

            if (string.IsNullOrEmpty(texto) || string.IsNullOrWhiteSpace(texto))
            {
                result = "";
            }
            else
            {
                // MD5 yields 16 bytes, which Triple DES takes as a two-part key; the provider's
                // default padding is left in place.
                des.Key = hashmd5.ComputeHash(new UnicodeEncoding().GetBytes(myKey));
                des.Mode = CipherMode.ECB;

                ICryptoTransform desencriptar = des.CreateEncryptor();
                // ASCII encoding turns any non-ASCII character into '?', so such text does not
                // round-trip unchanged.
                byte[] buff = ASCIIEncoding.ASCII.GetBytes(texto);
                result = Convert.ToBase64String(desencriptar.TransformFinalBlock(buff, 0, buff.Length));
            }

            return result;
        }

        public string Desencriptar(string texto)
        {
            string result = null;
            if (string.IsNullOrEmpty(texto) || string.IsNullOrWhiteSpace(texto))
            {
                result = "";
            }
            else
            {

                des.Key = hashmd5.ComputeHash(new UnicodeEncoding().GetBytes(myKey));
                des.Mode = CipherMode.ECB;

                ICryptoTransform desencriptar = des.CreateDecryptor();
                byte[] buff = Convert.FromBase64String(texto);
                // Invalid Base64 throws FormatException, and a wrong key usually fails on the
                // padding check with a CryptographicException.
                result = ASCIIEncoding.ASCII.GetString(desencriptar.TransformFinalBlock(buff, 0, buff.Length));
            }
            return result;
        }



        public static string EncriptarTexto(string Clave, string texto)
        {
            var t = new EncriptadorTripleDES(Clave);
            return t.Encriptar(texto);
        }


        public static string DesencriptarTexto(string Clave, string texto)
        {
            var t = new EncriptadorTripleDES(Clave);
            return t.Desencriptar(texto);
        }

    }



}
