using System.Security.Cryptography;

namespace EvbeDex.Licensing.Utility
{
    /// <summary>
    /// Encrypts text with DES under the 8-byte key and IV given to SetKey and carries the cipher
    /// text as Base64, as License and ActivationKey use it.
    /// </summary>
    public class CryptographyHelper
    {
        private byte[] key;
        private byte[] iv;

        public void SetKey(byte[] key, byte[] iv)
        {
            this.key = key;
            this.iv = iv;
        }

        public string EncodeToBase64(string text)
        {
            using (DES des = DES.Create())
                return Common.CryptographyHelper.EncodeToBase64(des.CreateEncryptor(key, iv), text);
        }

        public string DecodeFromBase64(string base64)
        {
            using (DES des = DES.Create())
                return Common.CryptographyHelper.DecodeFromBase64(des.CreateDecryptor(key, iv), base64);
        }
    }
}
