using System;
using System.Security.Cryptography;
using System.Text;

namespace EvbeDex.Common
{
    /// <summary>
    /// Encrypts text under a pass phrase (AES; key and IV derived from the phrase) and carries
    /// the cipher text as Base64. The settings keep the admin password and the connection string
    /// this way, the mail accounts their passwords (phrase + per-row salt).
    /// </summary>
    public static class CryptographyHelper
    {
        public static string EncodeToBase64(int method, string passPhrase, string text)
        {
            using (Aes aes = Create(passPhrase))
                return EncodeToBase64(aes.CreateEncryptor(), text ?? string.Empty);
        }

        public static string DecodeFromBase64(int method, string passPhrase, string base64)
        {
            using (Aes aes = Create(passPhrase))
                return DecodeFromBase64(aes.CreateDecryptor(), base64);
        }

        /// <summary>
        /// The UTF-8 text run through the encryptor, as Base64; the encryptor is disposed. Shared
        /// with the DES helper of the licensing code.
        /// </summary>
        internal static string EncodeToBase64(ICryptoTransform encryptor, string text)
        {
            using (encryptor)
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        internal static string DecodeFromBase64(ICryptoTransform decryptor, string base64)
        {
            using (decryptor)
            {
                byte[] cipher = Convert.FromBase64String(base64);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static Aes Create(string passPhrase)
        {
            byte[] phrase = Encoding.UTF8.GetBytes(passPhrase ?? string.Empty);
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
                aes.Key = sha.ComputeHash(phrase);
            using (MD5 md5 = MD5.Create())
                aes.IV = md5.ComputeHash(phrase);
            return aes;
        }
    }
}
