using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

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
            using (ICryptoTransform encryptor = des.CreateEncryptor(key, iv))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public string DecodeFromBase64(string base64)
        {
            using (DES des = DES.Create())
            using (ICryptoTransform decryptor = des.CreateDecryptor(key, iv))
            {
                byte[] cipher = Convert.FromBase64String(base64);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}
