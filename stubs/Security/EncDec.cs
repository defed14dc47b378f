// Stand-in for the maker's security library (EncDec): string encryption under a caller's key.
// Encrypt gives base64 of a random IV and the AES-CBC cipher text, the AES key being the SHA-256 of the key string;
// Decrypt reverses it under the same key.
using System;
using System.Security.Cryptography;
using System.Text;

namespace BriroTro.Common.Security
{
    public static class EncDec
    {
        public static string Encrypt(string text, string key)
        {
            using (var aes = Create(key))
            using (var encryptor = aes.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(text);
                var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string text, string key)
        {
            var data = Convert.FromBase64String(text);
            using (var aes = Create(key))
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                using (var decryptor = aes.CreateDecryptor(aes.Key, iv))
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
            }
        }

        private static Aes Create(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            aes.GenerateIV();
            return aes;
        }
    }
}
