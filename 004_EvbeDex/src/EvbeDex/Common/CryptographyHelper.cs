using System;
using System.Security.Cryptography;
using System.Text;

namespace EvbeDex.Common
{
    /// <summary>
    /// Encrypts text under a key text and carries the result as Base64, for secrets kept in
    /// settings and tables (passwords, connection strings, folder paths in links). Only the same
    /// key text reads a value back; another one fails with a CryptographicException or gives
    /// other text.
    /// </summary>
    public static class CryptographyHelper
    {
        private static readonly byte[] salt = Encoding.ASCII.GetBytes("EvbeDex.Common.CryptographyHelper");

        /// <summary>
        /// Algorithm 0, the only one, is AES-256 (CBC, PKCS7) under a key drawn from the key text
        /// with PBKDF2; each value gets a random IV, written in front of the cipher text.
        /// </summary>
        public static string EncodeToBase64(int algorithm, string key, string text)
        {
            using (Aes aes = CreateCipher(algorithm, key))
            {
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    byte[] result = new byte[aes.IV.Length + cipher.Length];
                    aes.IV.CopyTo(result, 0);
                    cipher.CopyTo(result, aes.IV.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        public static string DecodeFromBase64(int algorithm, string key, string base64)
        {
            byte[] data = Convert.FromBase64String(base64);
            using (Aes aes = CreateCipher(algorithm, key))
            {
                int ivLength = aes.BlockSize / 8;
                if (data.Length < ivLength)
                    throw new CryptographicException("The value is too short to be an encrypted text.");
                byte[] iv = new byte[ivLength];
                Array.Copy(data, iv, ivLength);
                using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, iv))
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, ivLength, data.Length - ivLength));
            }
        }

        private static Aes CreateCipher(int algorithm, string key)
        {
            if (algorithm != 0)
                throw new ArgumentOutOfRangeException("algorithm", algorithm, "Only algorithm 0 (AES) is known.");
            Aes aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(key ?? "", salt, 1000))
                aes.Key = derive.GetBytes(32);
            return aes;
        }
    }
}
