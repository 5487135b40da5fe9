using System;
using Prirenor.Interfaces.Licensing.Model;

namespace Prirenor.Interfaces.Licensing
{
    /// <summary>
    /// Verifies, activates, installs, reads, deletes and transfers licences.
    /// </summary>
    public interface ILicensingAdministration
    {
        /// <summary>
        /// Asks the licence server whether the key is valid.
        /// </summary>
        Response VerifyKey(string sKey);

        /// <summary>
        /// Whether the key verifies against the product's key, without asking the server.
        /// </summary>
        bool IsKeyValid(string key);

        /// <summary>
        /// Asks the licence server to activate the key for the computer.
        /// </summary>
        Response ActivateLicense(string key, string computerName, string macAddress, string edition = "");

        /// <summary>
        /// Asks the licence server to update the licence of the computer.
        /// </summary>
        Response UpdateLicense(string serialKey, string computerName, string macAddress);

        /// <summary>
        /// Installs the licence key; false, with the reason in message, when it is refused.
        /// </summary>
        bool AddLicense(out string message, string key);

        /// <summary>
        /// Removes the installed licence.
        /// </summary>
        bool DeleteLicense(out string message);

        /// <summary>
        /// The installed licence as JSON; empty for the trial licence.
        /// </summary>
        string GetInstalledLicense();

        /// <summary>
        /// The installed licence key; empty when none.
        /// </summary>
        string GetInstalledSerial();

        /// <summary>
        /// The computer's licence fetched from the licence server, as JSON; empty when refused.
        /// </summary>
        string GetLicenseFromInternet(string computerName, string computerId, out string message);

        /// <summary>
        /// The cluster licence key made from the installed licence.
        /// </summary>
        string GetClusterLicense();

        /// <summary>
        /// The licence JSON read back; null when empty.
        /// </summary>
        LicenseInformation GetLicenseDisplayInformation(string licenseJson);

        /// <summary>
        /// Whether the licence server answers.
        /// </summary>
        bool IsPrirenorComAlive();

        /// <summary>
        /// The JSON of a licence with the given terms.
        /// </summary>
        string GetJEELicense(int licensedUsers, DateTime expirationDate, string customerName, int productCode);

        /// <summary>
        /// The XML of the volume licence of the key; empty when the key does not verify.
        /// </summary>
        string GetJEELicenseXml(string serialNumber);

        /// <summary>
        /// Whether the key is a volume licence.
        /// </summary>
        bool IsVolumeLicense(string serialNumber);

        /// <summary>
        /// Asks the licence server whether the licence may move from one computer to another.
        /// </summary>
        bool CanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message);

        /// <summary>
        /// Asks the licence server to move the licence from one computer to another; gives the new key.
        /// </summary>
        string TransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message);
    }
}
