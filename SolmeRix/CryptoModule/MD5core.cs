/*
 * Returns the MD5 hash of a string's UTF-8 bytes as 32 lowercase hex characters; null, empty or
 * whitespace-only input throws.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SolmeRix.CryptoModule
{
    public static class MD5core
    {
       public static string countHash(string textToBeHashed)
        {
            if (string.IsNullOrEmpty(textToBeHashed?.Trim())) throw new ArgumentNullException("textToBeHashed (null or empty)");

            byte[] UTF8bytes = Encoding.UTF8.GetBytes(textToBeHashed);
            byte[] hashedBytes = MD5.Create().ComputeHash(UTF8bytes);
            // BitConverter separates byte pairs with dashes, so removing them and lowering the
            // case gives plain lowercase hex.
            string hashed = BitConverter.ToString(hashedBytes).Replace("-", "").ToLower();
            return hashed;
        }
    }
}
