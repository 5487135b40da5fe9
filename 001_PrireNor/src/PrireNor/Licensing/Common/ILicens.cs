/*
 * Contracts for the restricted and volume license managers. The volume manager also classifies
 * serials, reads installed data, builds input XML and resolves cluster licenses.
 */
using Prirenor.Interfaces.Licensing.Model;
using PrireNor.Licensing;

namespace Prirenor.Licensing.Common
{
    internal interface IRestrictedLicenseManager
    {
        CLicense GetInstalledClusterLicense(string masterNodeLicenseKey);

        CLicense GetInstalledLicense();
    }

    internal interface IVolumeLicenseManager
    {
        /// <summary>
        /// The parameterless form checks the installed license. LicensingAdministration uses the
        /// serial form for keys it is given.
        /// </summary>
        bool IsVolumeLicense();

        bool IsVolumeLicense(string serialNumber);

        string GetInstalledSerial();

        CLicense GetInstalledLicense();

        CLicense GetLicense(string serialNumber);

        string GenerateInputXml(CLicense license);

        string GetClusterLicense();

        CLicense GetInstalledClusterLicense(string clusterKey);
    }
}
