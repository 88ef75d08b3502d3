namespace SolmeRix.CryptoModule
{
    /// <summary>
    ///  символичко шифровне и декриптовне стринга
    /// </summary>
    public interface ICryptoSymmetric
    {
        /// <summary>
        ///  шифрира стринг
        /// </summary>
        /// <param name="plainText">стринг који треба шифровати</param>
        /// <returns>стринг као резултат шифровања</returns>
        string encrypt(string plainText);

        /// <summary>
        /// дешифрира стринг
        /// </summary>
        /// <param name="encryptedString">стринг за дешифровати</param>
        /// <returns>дешифровани стринг</returns>
        string decrypt(string encryptedString);
    }
}
