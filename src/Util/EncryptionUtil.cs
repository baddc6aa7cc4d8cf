using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Elmetro.Ef.Broker.Util
{
    /// <summary>
    /// 설정값(요양기관기호) 암호화: AES, 결과는 Base64(IV + 암호문).
    /// </summary>
    [Guid("8E2D4C61-1F3A-4B7C-A5D9-6C0E2F4A8B13")]
    public static class EncryptionUtil
    {
        /// <summary>
        /// SHA-256 gives a 32-byte key, so AES-256 is used. Changing this string makes every stored
        /// value undecryptable.
        /// </summary>
        private static readonly byte[] _key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Elmetro.Ef.Broker.Ykiho"));

        public static string EncryptStringToBytes(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                // A fresh random IV is made on each call, so the same text encrypts differently
                // each time. The IV is written unencrypted ahead of the ciphertext so the
                // decryptor can read it back.
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plainText);
                        cs.Write(data, 0, data.Length);
                    }
                    // ToArray runs after the CryptoStream is disposed, which writes the final
                    // padded block. For example, 10 bytes of text give 16 IV bytes plus 16 cipher
                    // bytes, which is 32 bytes or 44 Base64 characters.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public static string DecryptStringFromBytes(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return string.Empty;

            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                // The IV is one block, 128 bits or 16 bytes. Input shorter than that makes
                // Array.Copy throw.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (MemoryStream ms = new MemoryStream(data, iv.Length, data.Length - iv.Length))
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(cs, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
