// Stand-in for the commercial licensing library that 001_PrireNor calls (not served by NuGet):
// signs, verifies, installs and reads licence keys. A key is the base-64 text of its serial number
// and product information, a dot, and the base-64 RSA signature (SHA-256, PKCS#1) of the product
// name, serial number and product information; it is accepted only when that signature verifies
// against the key of the parameters set.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Infralution.Licensing
{
    /// <summary>
    /// Verifies licence keys against the parameters set, and installs and reads licence files.
    /// </summary>
    public class EncryptedLicenseProvider
    {
        #region Constants
        private const char KEY_SEPARATOR = '.';
        private const char FIELD_SEPARATOR = '\n';
        #endregion

        #region Variables
        private static EncryptedLicenseParameters parameters;
        #endregion

        #region Methods
        /// <summary>
        /// Sets the parameters, as their XML, that the keys are verified against.
        /// </summary>
        public static void SetParameters(string xml)
        {
            parameters = LicenseUtilities.ReadLicenseParameters(xml);
        }

        /// <summary>
        /// The licence of the key; null when the key is malformed or does not verify.
        /// </summary>
        public EncryptedLicense ValidateLicenseKey(string key)
        {
            if (parameters == null || string.IsNullOrEmpty(key))
                return null;

            string[] parts = key.Trim().Split(KEY_SEPARATOR);
            if (parts.Length != 2)
                return null;

            try
            {
                string content = Encoding.UTF8.GetString(Convert.FromBase64String(parts[0]));
                int separator = content.IndexOf(FIELD_SEPARATOR);
                if (separator < 0)
                    return null;

                using (RSA rsa = RSA.Create())
                {
                    rsa.FromXmlString(parameters.RsaKeyXml);
                    if (!rsa.VerifyData(SignedData(parameters, content), Convert.FromBase64String(parts[1]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                        return null;
                }
                return new EncryptedLicense(key.Trim(), content.Substring(separator + 1));
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// The licence installed in the file; null when there is none or its key does not verify.
        /// </summary>
        public EncryptedLicense GetLicense(string licenseFile)
        {
            return File.Exists(licenseFile) ? ValidateLicenseKey(File.ReadAllText(licenseFile)) : null;
        }

        /// <summary>
        /// Writes the key to the licence file when it verifies; gives its licence, or null with the
        /// file left as it was.
        /// </summary>
        public EncryptedLicense InstallLicense(string licenseFile, string key)
        {
            EncryptedLicense license = ValidateLicenseKey(key);
            if (license == null)
                return null;

            Directory.CreateDirectory(Path.GetDirectoryName(licenseFile));
            File.WriteAllText(licenseFile, license.LicenseKey);
            return license;
        }

        /// <summary>
        /// Removes the licence file.
        /// </summary>
        public void UninstallLicense(string licenseFile)
        {
            if (File.Exists(licenseFile))
                File.Delete(licenseFile);
        }

        /// <summary>
        /// A key for the product information, signed with the private key of the parameters.
        /// </summary>
        public string GenerateKey(EncryptedLicenseParameters parameters, string productInfo, int serialNo)
        {
            string content = serialNo.ToString() + FIELD_SEPARATOR + productInfo;
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(parameters.RsaKeyXml);
                byte[] signature = rsa.SignData(SignedData(parameters, content), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(content)) + KEY_SEPARATOR + Convert.ToBase64String(signature);
            }
        }

        private static byte[] SignedData(EncryptedLicenseParameters parameters, string content)
        {
            return Encoding.UTF8.GetBytes(parameters.ProductName + FIELD_SEPARATOR + content);
        }
        #endregion
    }
}
