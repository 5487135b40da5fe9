using System;
using System.Linq;

using Prirenor.Injection.Attributes;
using PrireNor.Licensing;
using Prirenor.Settings;

namespace Prirenor.Licensing
{
    /// <summary>
    /// A new instance per request. It keeps no state and creates a fresh CLicenseManager on every
    /// call, so each result is read again from the license file or the service.
    /// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Request)]
    class RestrictedLicenseAdministration : IRestrictedLicenseAdministration
    {
        /// <summary>Verifies the key.</summary>
        /// <param name="sKey">The s key.</param>
        /// <returns>CResponse.</returns>
        public CResponse VerifyKey(string sKey)
        {
            var manager = new CLicenseManager();
            return manager.VerifyKey(sKey);
        }

        /// <summary>
        /// Activates the license.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="computerName">Name of the computer.</param>
        /// <param name="macAddress">The mac address.</param>
        /// <returns>CResponse.</returns>
        public CResponse ActivateLicense(string key, string computerName, string macAddress, string edition = "")
        {
            var manager = new CLicenseManager();
            // edition defaults to an empty string and is passed through unchanged.
            return manager.ActivateLicense(key, computerName, macAddress, edition);
        }

        public CResponse UpdateLicense(string serialKey, string computerName, string macAddress)
        {
            var manager = new CLicenseManager();
            return manager.UpdateLicense(serialKey, computerName, macAddress);
        }
        /// <summary>
        /// Gets the installed license.
        /// </summary>
        /// <returns>CLicense.</returns>
        public CLicense GetInstalledLicense()
        {
            var manager = new CLicenseManager();
            // Never null. With no users file, this is the evaluation license.
            return manager.GetInstalledLicense();
        }

        /// <summary>
        /// Generates the cluster license.
        /// </summary>
        /// <returns>System.String.</returns>
        public string GetClusterLicense()
        {
            var manager = new CLicenseManager();
            // The cluster key is built from the locally installed license.
            return manager.GetClusterLicense();
        }
        /// <summary>
        /// Evaluates the transfer model of the current license from a source to a target computer.
        /// </summary>
        /// <param name="sourceComputerName">The source computer name.</param>
        /// <param name="sourceComputerId">The source computer mac addres.</param>
        /// <param name="targetComputerName">The target computer name.</param>
        /// <param name="targetComputerId">The target computer mac address.</param>
        /// <param name="message">The error message if it can transfer; otherwise null.</param>
        /// <returns>bool.</returns>
        public bool CanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
        {
            var manager = new CLicenseManager();
            // message is string.Empty when the transfer is allowed, otherwise the service error
            // text.
            return manager.CanTransferLicense(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId, out message);
        }

        /// <summary>
        /// Transfers the license from the source to the target computer.
        /// </summary>
        /// <param name="sourceComputerName">The source computer name.</param>
        /// <param name="sourceComputerId">The source computer mac addres.</param>
        /// <param name="targetComputerName">The target computer name.</param>
        /// <param name="targetComputerId">The target computer mac address.</param>
        /// <param name="message">The error message if it can transfer; otherwise null.</param>
        /// <returns>string.</returns>
        public string TransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
        {
            var manager =new CLicenseManager();
            // Returns an empty string on failure, with message holding the error.
            return manager.TransferLicense(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId, out message);
        }
    }
}
