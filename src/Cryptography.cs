using System.Configuration;
using TimecheckReportSchedularService;

namespace Cryptographys
{
    /// <summary>
    /// Decrypts the values that the programs keep encrypted (the connection string, the licence
    /// expiry date and the mail password) on the scheme of Encryption.
    /// </summary>
    public static class Cryptography
    {
        /// <summary>
        /// Reads the encrypted "ConnectionString" setting from the program's .config file.
        /// </summary>
        public static string GetDecryptedConnectionString()
        {
            return Decrypt(ConfigurationManager.AppSettings["ConnectionString"], "");
        }

        public static string Decrypt(string value, string password)
        {
            return Encryption.Decrypt(value, password);
        }

        /// <summary>
        /// The licence expiry date as MM/dd/yyyy.
        /// </summary>
        public static string Decrypt_BioStar(string value, string password)
        {
            return Decrypt(value, password);
        }
    }
}
