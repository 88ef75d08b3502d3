/*
 * Encrypts a string with a CryptoRijndael built by its parameterless constructor, keeping that
 * class's defaults.
 */
using Alnefen.Networking.Crypt;

namespace Alnefen.Networking
{
    public static class CyptFunctions
    {
        public static string EncryptString(string plainText)
        {
            return new CryptoRijndael().Encrypt(plainText);
        }
    }
}
