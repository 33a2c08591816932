/*
 * Encrypts and decrypts strings with AES, deriving the key and IV from a password and salt through
 * PBKDF2 (Rfc2898DeriveBytes). Encrypt and Decrypt mirror each other with the same derivation,
 * UTF-16 text and Base64 ciphertext, so text round-trips only with the same password and salt
 * pair. The Base64 wrappers supply the class constants as defaults and fix the algorithm to
 * AesManaged.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace ZALBEFEN.Enzo.Unified
{
    class Encryption
    {
        private const string PASSPHRASE = "<ENCRYPTION_PASSPHRASE_PLACEHOLDER>";
        private const string DFLT_SALT = "<SALT_PLACEHOLDER>";

        public static string EncryptBase64(string clearText, string salt = DFLT_SALT, string password = PASSPHRASE)
        {
            return Encryption.Encrypt<AesManaged>(clearText, password, salt);
        }

        internal static string Encrypt<T>(string value, string password, string salt)
            where T : SymmetricAlgorithm, new()
        {
            DeriveBytes rgb = new Rfc2898DeriveBytes(password, System.Text.Encoding.Unicode.GetBytes(salt));
            SymmetricAlgorithm symmetricAlgorithm = new T();
            // KeySize and BlockSize are in bits, and >> 3 divides by 8, so AesManaged's default
            // 256-bit key takes 32 bytes and its 128-bit block gives a 16-byte IV. The IV is read
            // after the key from the same derivation stream, so this order must match the one in
            // Decrypt.
            byte[] rgbKey = rgb.GetBytes(symmetricAlgorithm.KeySize >> 3);
            byte[] rgbIV = rgb.GetBytes(symmetricAlgorithm.BlockSize >> 3);
            ICryptoTransform transform = symmetricAlgorithm.CreateEncryptor(rgbKey, rgbIV);

            using (var buffer = new MemoryStream())
            {
                // Disposing the CryptoStream before ToArray flushes the final padded block into
                // the buffer.
                using (var stream = new CryptoStream(buffer, transform, CryptoStreamMode.Write))
                {
                    using (var writer = new StreamWriter(stream, System.Text.Encoding.Unicode))
                    {
                        writer.Write(value);
                    }
                }

                return Convert.ToBase64String(buffer.ToArray());
            }
        }

        public static string DecryptBase64(string cipherText, string salt = DFLT_SALT, string password = PASSPHRASE)
        {
            // A null input returns null instead of reaching FromBase64String.
            if (cipherText == null) { return null; }
            return Encryption.Decrypt<AesManaged>(cipherText, password, salt);            
        }

        public static string Decrypt<T>(string text, string password, string salt)
            where T : SymmetricAlgorithm, new()
        {
            DeriveBytes rgb = new Rfc2898DeriveBytes(password, System.Text.Encoding.Unicode.GetBytes(salt));
            SymmetricAlgorithm symmetricAlgorithm = new T();
            byte[] rgbKey = rgb.GetBytes(symmetricAlgorithm.KeySize >> 3);
            byte[] rgbIV = rgb.GetBytes(symmetricAlgorithm.BlockSize >> 3);
            ICryptoTransform transform = symmetricAlgorithm.CreateDecryptor(rgbKey, rgbIV);

            using (var buffer = new MemoryStream(Convert.FromBase64String(text)))
            {
                using (var stream = new CryptoStream(buffer, transform, CryptoStreamMode.Read))
                {
                    using (var reader = new StreamReader(stream, System.Text.Encoding.Unicode))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }
    }
}
