/*
 * Operations that LicensingAdministration forwards to whichever helper its factory returns for
 * Restricted or Volume licenses. Results come back as a Response, a plain string, or a bool or
 * string with an out message.
 */
using Prirenor.Interfaces.Licensing.Model;

namespace Prirenor.Licensing.Administration
{
    internal interface ILicensingAdministrationHelper
    {
        Response VerifyKey(string sKey);

        Response ActivateLicense(string key, string computerName, string macAddress, string edition);

        Response UpdateLicense(string serialKey, string computerName, string macAddress);

        string GetInstalledLicense();

        string GetClusterLicense();

        bool CanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message);

        string TransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message);
    }
}
