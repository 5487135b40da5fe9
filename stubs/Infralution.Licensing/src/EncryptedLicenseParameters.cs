// Stand-in for the commercial licensing library that 001_PrireNor calls (not served by NuGet):
// the parameters of a product's licence keys.
namespace Infralution.Licensing
{
    /// <summary>
    /// A product's name and the RSA key its licence keys are signed with (public only, or with the
    /// private part for generating keys).
    /// </summary>
    public class EncryptedLicenseParameters
    {
        #region Properties
        /// <summary>
        /// The product the keys are for.
        /// </summary>
        internal string ProductName { get; set; }

        /// <summary>
        /// The RSA key as its RSAKeyValue XML.
        /// </summary>
        internal string RsaKeyXml { get; set; }
        #endregion
    }
}
