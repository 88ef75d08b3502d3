/*
 * Contract for string encryption and decryption, implemented by CryptoRijndael here.
 */
namespace Alnefen.Networking.Crypt
{
    public interface ICryptoSymmetric
    {
        string Encrypt(string plainText);

        string Decrypt(string encryptedString);
    }
}
