using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace TimecheckReportSchedularService
{
    public class Encryption
    {
        public Encryption()
        {
        }

        public static string Encrypt(string str, string password)
        {
            // The string is encoded as UTF-16, and Decrypt decodes it the same way. Changing the
            // encoding on only one side produces garbled text.
            byte[] strBytes = System.Text.Encoding.Unicode.GetBytes(str);

            /* We first need to create an instance of the PasswordDeriveBytes class
             * so we can then derive our key from the password.
             */
            PasswordDeriveBytes pdb =
                new PasswordDeriveBytes(password, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
            // The key and IV must be taken from the same PasswordDeriveBytes in this order: 32 key
            // bytes first, then 16 IV bytes. Decrypt repeats this with the same password and salt
            // to get the same key and IV.
            return Convert.ToBase64String(Encrypt(strBytes,
                     pdb.GetBytes(32), pdb.GetBytes(16)));
        }

        private static byte[] Encrypt(byte[] byteArrayToEncrypt, byte[] Key, byte[] IV)
        {
            //Create an in-memory stream to write memory to
            MemoryStream mStrm = new MemoryStream();
            //Retrieve a new instance of the class
            Rijndael RijndaelCSP = Rijndael.Create();
            //Add the Key and IV      
            RijndaelCSP.Key = Key;
            RijndaelCSP.IV = IV;
            // Create a crypto stream through which we are going to be
            //pumping the data.
            CryptoStream encStream = new CryptoStream(mStrm,
                  RijndaelCSP.CreateEncryptor(),
                  CryptoStreamMode.Write);
            // Write the byte array to the crypto stream and flush it.
            encStream.Write(byteArrayToEncrypt, 0, byteArrayToEncrypt.Length);
            // Closing the stream writes the final padded block. ToArray still works on a closed
            // MemoryStream.
            encStream.Close();

            //Get an array of bytes which is stored in the memory stream.
            byte[] encryptedBytes = mStrm.ToArray();
            mStrm.Close();

            //return the encrypted memory stream
            return encryptedBytes;
        }

        public static string Decrypt(string str, string password)
        {
            // Only the text before the first comma is decrypted. Base64 never contains a comma, so
            // anything after one is ignored.
            string[] str1 = str.Split(",".ToCharArray());
            str = str1[0];

            byte[] encryptedStrBytes = Convert.FromBase64String(str);
            // The salt and derivation order must be identical to Encrypt. Otherwise the key
            // differs and decryption fails.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
            return Encoding.Unicode.GetString(Decrypt(encryptedStrBytes,
            pdb.GetBytes(32), pdb.GetBytes(16)));
        }

        private static byte[] Decrypt(byte[] byteArrayToEncrypt, byte[] Key, byte[] IV)
        {
            //Create an in-memory stream 
            MemoryStream mStrm = new MemoryStream();
            //Retrieve a new instance of the class
            Rijndael RijndaelCSP = Rijndael.Create();
            //Add the Key and IV
            RijndaelCSP.Key = Key;
            RijndaelCSP.IV = IV;

            CryptoStream encStream = new CryptoStream(mStrm,
                     RijndaelCSP.CreateDecryptor(),
                     CryptoStreamMode.Write);
            // Write the byte array to the crypto stream and flush it.
            encStream.Write(byteArrayToEncrypt, 0, byteArrayToEncrypt.Length);
            // Closing the stream removes the padding. A wrong password or corrupted input usually
            // throws CryptographicException here.
            encStream.Close();

            //Get an array of bytes which is stored in the memory stream.
            byte[] encryptedBytes = mStrm.ToArray();
            mStrm.Close();

            //return the decrypted bytes
            return encryptedBytes;
        }
    }
}
