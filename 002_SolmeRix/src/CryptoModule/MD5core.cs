using System;
using System.Security.Cryptography;
using System.Text;

namespace SolmeRix.CryptoModule
{
    public static class MD5core
    {
       public static string countHash(string textToBeHashed)
        {
            if (string.IsNullOrEmpty(textToBeHashed.Trim())) throw new ArgumentNullException("textToBeHashed (null or empty)");

            byte[] ASCIIbytes = Encoding.ASCII.GetBytes(textToBeHashed);
            byte[] hashedBytes = MD5.Create().ComputeHash(ASCIIbytes);
            string hashed = BitConverter.ToString(hashedBytes).Replace("-", "").ToLower();
            return hashed;
        }
    }
}
