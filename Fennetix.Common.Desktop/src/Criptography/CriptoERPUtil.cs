/*
 * Wraps CriptoUtil's password-based AES helpers with one fixed static key, so text from ERPEncrypt
 * can only be read back with that same key.
 */
namespace Fennetix.Common.Desktop.Criptography
{
    public class CriptoERPUtil        
    {
        private static string ERPK = "YOUR_ERP_ENCRYPTION_KEY";
        public static string ERPEncrypt(string textoAEncriptar)
        {
            return CriptoUtil.EncryptAES(textoAEncriptar, ERPK);
        }
        public static string ERPDecrypt(string textoEncriptado)
        {                        
            return CriptoUtil.DecryptAES(textoEncriptado, ERPK);
        }
    }
}
