/*
 * Restricted-license operations that return raw CResponse and CLicense values, parallel to the
 * Response and string results of ILicensingAdministrationHelper.
 * ICommonLicensingAdministration.GetResponse converts a CResponse into a Response.
 */
namespace PrireNor.Licensing
{
    internal interface IRestrictedLicenseAdministration
    {
        CResponse VerifyKey(string sKey);

        /// <summary>
        /// Edition defaults to an empty string, the same default
        /// LicensingAdministration.ActivateLicense uses.
        /// </summary>
        CResponse ActivateLicense(string key, string computerName, string macAddress, string edition = "");

        CResponse UpdateLicense(string serialKey, string computerName, string macAddress);

        CLicense GetInstalledLicense();

        string GetClusterLicense();

        bool CanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message);

        string TransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message);
    }
}
