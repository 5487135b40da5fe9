// Stand-in for the commercial licensing library that 001_PrireNor calls (not served by NuGet):
// a licence read from a key that verified.
namespace Infralution.Licensing
{
    /// <summary>
    /// A licence read from a key that verified against the product's parameters.
    /// </summary>
    public class EncryptedLicense
    {
        #region Constructors
        internal EncryptedLicense(string licenseKey, string productInfo)
        {
            LicenseKey = licenseKey;
            ProductInfo = productInfo;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The key the licence was read from.
        /// </summary>
        public string LicenseKey { get; }

        /// <summary>
        /// The product information signed into the key.
        /// </summary>
        public string ProductInfo { get; }
        #endregion
    }
}
