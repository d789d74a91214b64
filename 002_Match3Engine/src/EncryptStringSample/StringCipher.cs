/*
 * Password-based string encryption plus an HMAC helper, all static and keeping no state. Encrypt
 * and Decrypt must agree on the layout (salt first, IV next, cipher text last) and on the
 * iteration count and key size. A change to any of these on one side leaves strings written by the
 * other unreadable.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptStringSample
{
    /// <summary>
    /// Encrypt gives base64 of salt (16 bytes), IV (16 bytes) and the AES-256-CBC cipher text, the
    /// key drawn from the password with PBKDF2-SHA256; Decrypt reads that back. ComputeHmac signs a
    /// request body: HMAC-SHA256 as lowercase hex.
    /// </summary>
    public static class StringCipher
    {
        private const int SaltSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 10000;

        public static string Encrypt(string plainText, string password)
        {
            // A new salt and IV on every call, so the same text and password give a different
            // string each time.
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            using (Aes aes = Aes.Create())
            {
                aes.Key = DeriveKey(password, salt);
                aes.GenerateIV();
                // With the default PKCS7 padding, 5 bytes of text give 16 cipher bytes, 48 bytes
                // in all, and 64 base64 characters.
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                byte[] result = new byte[salt.Length + aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(salt, 0, result, 0, salt.Length);
                Buffer.BlockCopy(aes.IV, 0, result, salt.Length, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, result, salt.Length + aes.IV.Length, cipher.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string cipherText, string password)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            byte[] salt = new byte[SaltSize];
            byte[] iv = new byte[16];
            // Input shorter than the 32 bytes of salt and IV throws here, before any decryption.
            Buffer.BlockCopy(data, 0, salt, 0, SaltSize);
            Buffer.BlockCopy(data, SaltSize, iv, 0, iv.Length);
            using (Aes aes = Aes.Create())
            {
                aes.Key = DeriveKey(password, salt);
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, SaltSize + iv.Length, data.Length - SaltSize - iv.Length), iv);
                return Encoding.UTF8.GetString(plain);
            }
        }

        public static string ComputeHmac(byte[] body, byte[] key)
        {
            // The 32-byte HMAC becomes 64 lowercase hex characters.
            return Convert.ToHexString(HMACSHA256.HashData(key, body)).ToLowerInvariant();
        }

        private static byte[] DeriveKey(string password, byte[] salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, KeySize);
        }
    }
}
