namespace Alnefen.Networking.Crypt
{
    /// <summary>
    /// The SolmeRix cipher under the names the program calls; without arguments it keeps that class's defaults.
    /// </summary>
    public class CryptoRijndael : SolmeRix.CryptoModule.CryptoRijndael, ICryptoSymmetric
    {
        public CryptoRijndael() : base(string.Empty, string.Empty)
        {
        }

        public CryptoRijndael(string iv, string key) : base(iv, key)
        {
        }

        public string Encrypt(string plainText)
        {
            return encrypt(plainText);
        }

        public string Decrypt(string encryptedString)
        {
            return decrypt(encryptedString);
        }
    }
}
