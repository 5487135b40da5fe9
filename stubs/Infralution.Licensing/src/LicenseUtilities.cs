// Stand-in for the commercial licensing library that 001_PrireNor calls (not served by NuGet):
// reading the licence parameters.
using System.Xml.Linq;

namespace Infralution.Licensing
{
    /// <summary>
    /// Reads licence parameters.
    /// </summary>
    public static class LicenseUtilities
    {
        #region Methods
        /// <summary>
        /// The parameters of an EncryptedLicenseParameters XML document.
        /// </summary>
        public static EncryptedLicenseParameters ReadLicenseParameters(string xml)
        {
            XElement root = XElement.Parse(xml);
            return new EncryptedLicenseParameters
            {
                ProductName = (string)root.Element("ProductName"),
                RsaKeyXml = root.Element("RSAKeyValue").ToString(SaveOptions.DisableFormatting)
            };
        }
        #endregion
    }
}
