using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace MDTComm
{
    /// <summary>
    /// Triple DES encryption of short texts (passwords, the device id kept in the registry) with the
    /// key shared with the mobile server, read from the setting <c>TripleDESKey</c>. The same text
    /// always gives the same bytes (ECB, PKCS7), so encrypted passwords can be compared as stored.
    /// </summary>
    public class tripleDES
    {
        #region Fields

        private readonly string key;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="tripleDES"/> class with the configured key.
        /// </summary>
        public tripleDES()
        {
            this.key = ConfigurationManager.AppSettings["TripleDESKey"];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Encrypts a text.
        /// </summary>
        /// <param name="toEncrypt">The text.</param>
        /// <param name="useHashing">Unused: every caller passes false, and the key is used as it stands.</param>
        /// <returns>The encrypted bytes.</returns>
        public byte[] Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] data = Encoding.UTF8.GetBytes(toEncrypt);
            using (TripleDESCryptoServiceProvider tdes = this.CreateProvider())
            using (ICryptoTransform transform = tdes.CreateEncryptor())
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Decrypts bytes encrypted by <see cref="Encrypt"/>.
        /// </summary>
        /// <param name="toDecrypt">The encrypted bytes.</param>
        /// <returns>The text.</returns>
        public string Decrypt(byte[] toDecrypt)
        {
            using (TripleDESCryptoServiceProvider tdes = this.CreateProvider())
            using (ICryptoTransform transform = tdes.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(toDecrypt, 0, toDecrypt.Length));
            }
        }

        private TripleDESCryptoServiceProvider CreateProvider()
        {
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = Encoding.UTF8.GetBytes(this.key);
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            return tdes;
        }

        #endregion
    }
}
