/*
 * Provides string extension methods that DES-encrypt text with a fixed key and IV into a Base64
 * string, and turn such a string back into text. Text becomes UTF-16 bytes before encryption, so
 * Decrypt only restores strings that Crypt produced with the same key and IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// Class with operations with string
    /// </summary>
    public static class StringUtil
    {
        private static byte[] key = { 1, 2, 3, 4, 5, 6, 7, 8 };
        private static byte[] iv = { 4, 1, 4, 2, 7, 2, 7, 2 };

        /// <summary>
        /// Encrypt string
        /// </summary>
        /// <param name="text">string to encrypt</param>
        /// <returns>encrypted string</returns>
        public static string Crypt(this string text)
        {
            SymmetricAlgorithm algorithm = DES.Create();
            ICryptoTransform transform = algorithm.CreateEncryptor(key, iv);
            byte[] inputBuffer = Encoding.Unicode.GetBytes(text);
            byte[] outputBuffer = transform.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
        
            // Base64 lets the ciphertext be stored as ordinary text.
            return Convert.ToBase64String(outputBuffer);
        }
        
        /// <summary>
        /// Decrypts encrypted string
        /// </summary>
        /// <param name="text">Decrypt this string</param>
        /// <returns>Decrypted string</returns>
        public static string Decrypt(this string text)
        {
            SymmetricAlgorithm algorithm = DES.Create();
            ICryptoTransform transform = algorithm.CreateDecryptor(key, iv);
            // Input that is not valid Base64 throws FormatException, and bytes that do not decrypt
            // to valid padding throw CryptographicException.
            byte[] inputBuffer = Convert.FromBase64String(text);
            byte[] outputBuffer = transform.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
            
            return Encoding.Unicode.GetString(outputBuffer);
        }
    }
}
