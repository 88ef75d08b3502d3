/*
 * Encrypts and decrypts strings with Rijndael in CBC mode with PKCS7 padding and a 256-bit block.
 * encrypt turns UTF-8 text into cipher bytes and returns them as Base64, and decrypt reverses both
 * steps. The key and IV come from the constructor when their lengths fit and otherwise keep the
 * field values, so both sides must be built with the same pair.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SolmeRix.CryptoModule
{
    public class CryptoRijndael : ICryptoSymmetric
    {
        private string iv = "YOUR_IV_32_CHARS_PLACEHOLDER_000";
        private string key = "KEY_PLACEHOLDER0";

        public CryptoRijndael(string iv, string key)
        {
            // Lengths are counted in characters; a string of any other length is ignored without
            // error, and a null argument throws.
            if (iv.Length == 32) this.iv = iv;
            if (key.Length == 16) this.key = key;
        }

        public string encrypt(string plainText)
        {
            string cypherText = EncodeBase64(EncryptRJ256(plainText, key, iv));
            return cypherText;
        }

        public string decrypt(string encrypted64String)
        {
            // Convert.FromBase64String throws FormatException when the input is not valid Base64.
            string deciphered = DecryptRJ256(DecodeBase64(encrypted64String), key, iv);
            return deciphered;
        }

        #region private methods

        private byte[] EncryptRJ256(string text, string KeyString, string IVString)
        {
            byte[] encrypted;

            //set up encoder, convert strings into byte format.
            UTF8Encoding UTF8Encoder = new UTF8Encoding();
            // For ASCII text each character is one byte, so the 16-character key gives 16 bytes
            // and the 32-character IV gives 32 bytes.
            byte[] Key = UTF8Encoder.GetBytes(KeyString);
            byte[] IV = UTF8Encoder.GetBytes(IVString);
            // Create a RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijndaelCipher = new RijndaelManaged())
            {
                try
                {

                    //Create an encryptor with the specified settings.
                    rijndaelCipher.Padding = PaddingMode.PKCS7;
                    rijndaelCipher.Mode = CipherMode.CBC;
                    // Assigning Key afterwards resets the key size to the length of the byte
                    // array, so a 16-byte key runs as 128-bit; the IV must match the 256-bit
                    // block, which is 32 bytes.
                    rijndaelCipher.KeySize = 256;
                    rijndaelCipher.BlockSize = 256;
                    rijndaelCipher.Key = Key;
                    rijndaelCipher.IV = IV;
                    byte[] plainText = UTF8Encoder.GetBytes(text);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (CryptoStream cs = new CryptoStream(ms, rijndaelCipher.CreateEncryptor(rijndaelCipher.Key, rijndaelCipher.IV), CryptoStreamMode.Write))
                        {
                            cs.Write(plainText, 0, plainText.Length);
                            // Writes the final padded block; PKCS7 always adds padding up to a
                            // multiple of 32 bytes, so 5 bytes of text encrypt to 32 bytes and 32
                            // bytes encrypt to 64.
                            cs.FlushFinalBlock();
                        }
                        encrypted = ms.ToArray();
                    }
                }
                finally
                {
                    // Clear the RijndaelManaged object.
                    rijndaelCipher.Clear();
                }
            }
            // Return the encrypted byte array.
            return (encrypted);
        }

        private string DecryptRJ256(byte[] cypher, string KeyString, string IVString)
        {
            string decrypted = "";
            //Set up the encoding
            UTF8Encoding UTF8Encoder = new UTF8Encoding();
            byte[] Key = UTF8Encoder.GetBytes(KeyString);
            byte[] IV = UTF8Encoder.GetBytes(IVString);

            // Create a RijndaelManaged object
            // with the specified key and IV
            using (RijndaelManaged RijndaelCipher = new RijndaelManaged())
            {
                try
                {
                    //Create a decryptor with the specified settings.
                    RijndaelCipher.Padding = PaddingMode.PKCS7;
                    RijndaelCipher.Mode = CipherMode.CBC;
                    RijndaelCipher.KeySize = 256;
                    RijndaelCipher.BlockSize = 256;
                    RijndaelCipher.Key = Key;
                    RijndaelCipher.IV = IV;

                    using (MemoryStream memStream = new MemoryStream(cypher))
                    {
                        // CBC decryption needs the same key and IV bytes that EncryptRJ256 used.
                        using (CryptoStream cryptoStream = new CryptoStream(memStream, RijndaelCipher.CreateDecryptor(Key, IV), CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(cryptoStream))
                            {
                                // StreamReader reads UTF-8 by default, which matches the encoder
                                // used in EncryptRJ256.
                                decrypted = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
                finally
                {
                    // Clear the RijndaelManaged object.
                    RijndaelCipher.Clear();
                }
            }
            return decrypted;
        }

        private string EncodeBase64(byte[] byteArray)
        {
            string base64 = Convert.ToBase64String(byteArray);
            return base64;
        }

        private byte[] DecodeBase64(string stringBase64)
        {
            byte[] decoded = Convert.FromBase64String(stringBase64);
            return decoded;
        }

        #endregion private methods
    }
}
