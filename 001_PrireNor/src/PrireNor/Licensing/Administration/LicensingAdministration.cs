/*
 * Routes license administration requests to a restricted or a volume helper, and answers the
 * remaining requests directly through CLicenseManager or the volume license manager. Calls that
 * carry a key or serial choose the helper by asking the volume manager whether that serial is a
 * volume one. Calls without a key ask whether the installed license is a volume one. The helper is
 * fetched from the injected factory on every call, so the choice is never cached here. License
 * JSON comes from the common administration service, and GetLicenseDisplayInformation parses
 * license JSON into LicenseInformation.
 */
using Prirenor.Injection.Attributes;
using Prirenor.Interfaces.Licensing;
using Prirenor.Interfaces.Licensing.Model;
using Prirenor.Licensing.Common;
using Prirenor.Licensing.Runtime;
using PrireNor.Licensing;
using Newtonsoft.Json;
using System;

namespace Prirenor.Licensing.Administration
{
    /// <summary>
    /// Registered as a singleton. It holds only the injected services and no per-request state, and
    /// each CLicenseManager is created fresh inside the method that uses it.
    /// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = Prirenor.Injection.Attributes.LifetimeScopeType.Singleton)]
    class LicensingAdministration : ILicensingAdministration
    {
        /// <summary>
        /// Used by both GetLicensingAdministrationHelper overloads to turn a LicensingHelperType
        /// into a helper instance.
        /// </summary>
        private readonly ILicensingAdministrationHelperFactory _helperFactory;
        private ICommonLicensingAdministration _commonLicensingAdministration;
        private IVolumeLicenseManager _volumeLicenseManager;

        public LicensingAdministration(
            ILicensingAdministrationHelperFactory helperFactory,
            IVolumeLicenseManager volumeLicenseManager,
            ICommonLicensingAdministration commonLicensingAdministration)
        {
            _helperFactory = helperFactory;
            _volumeLicenseManager = volumeLicenseManager;
            _commonLicensingAdministration = commonLicensingAdministration;
        }

        /// <summary>
        /// The key both selects the helper and is passed to it. An omitted edition arrives as an
        /// empty string.
        /// </summary>
        public Response ActivateLicense(string key, string computerName, string macAddress, string edition = "")
        {
            var helper = GetLicensingAdministrationHelper(key);
            
            return helper.ActivateLicense(key, computerName, macAddress, edition);
        }

        public Response UpdateLicense(string serialKey, string computerName, string macAddress)
        {
            var helper = GetLicensingAdministrationHelper(serialKey);

            return helper.UpdateLicense(serialKey, computerName, macAddress);
        }

        /// <summary>
        /// A static key check with no helper selection, so volume and restricted keys take the same
        /// path.
        /// </summary>
        public bool IsKeyValid(string key)
        {
            return CLicenseManager.IsKeyValid(key);
        }

        public Response VerifyKey(string sKey)
        {
            var helper = GetLicensingAdministrationHelper(sKey);

            return helper.VerifyKey(sKey);
        }

        /// <summary>
        /// No key is given, so the helper follows what the volume manager reports for the installed
        /// license.
        /// </summary>
        public string GetInstalledLicense()
        {
            var helper = GetLicensingAdministrationHelper();

            return helper.GetInstalledLicense();
        }

        /// <summary>
        /// Reads the serial through a new CLicenseManager whatever the license kind, not through
        /// the volume manager.
        /// </summary>
        public string GetInstalledSerial()
        {
            var licenseManager = new CLicenseManager();

            return licenseManager.GetInstalledSerial();
        }

        /// <summary>
        /// The out message comes from CLicenseManager.GetLicense in both outcomes. A null license
        /// yields an empty string instead of JSON.
        /// </summary>
        public string GetLicenseFromInternet(string computerName, string computerId, out string message)
        {
            var licenseManager = new CLicenseManager();
            var license = licenseManager.GetLicense(computerName, computerId, out message);

            if (license != null)
            {
                return _commonLicensingAdministration.GetLicenseInformationJson(license);
            }
            
            return string.Empty;
        }

        public string GetClusterLicense()
        {
            var helper = GetLicensingAdministrationHelper();

            return helper.GetClusterLicense();
        }

        /// <summary>
        /// Null or empty input gives null. Any other text goes to Json.NET, which throws on
        /// malformed JSON.
        /// </summary>
        public LicenseInformation GetLicenseDisplayInformation(string licenseJson)
        {
            if (string.IsNullOrEmpty(licenseJson))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<LicenseInformation>(licenseJson);
        }

        /// <summary>
        /// Each call uses its own CLicenseManager, and the result and message are whatever that
        /// manager reports.
        /// </summary>
        public bool AddLicense(out string message, string key)
        {
            var licenseManager = new CLicenseManager();

            return licenseManager.AddLicense(out message, key);
        }

        public bool DeleteLicense(out string message)
        {
            var licenseManager = new CLicenseManager();

            return licenseManager.DeleteLicense(out message);
        }

        public bool IsPrirenorComAlive()
        {
            return CLicenseManager.IsPrireNorComAlive();
        }

        /// <summary>
        /// Builds a CLicense in memory from the given values only, so Key, SerialNumber and
        /// ActivationDate keep their defaults (null, null, DateTime.MinValue). The int cast is not
        /// range-checked: 1806 becomes BCALVOL, while 999 becomes an unnamed EProductCode value
        /// that is passed on unchanged.
        /// </summary>
        public string GetJEELicense(int licensedUsers, DateTime expirationDate, string customerName, int productCode)
        {
            var productCodeAsEnum = (EProductCode)productCode;

            var license = new CLicense
            {
                Users = licensedUsers,
                ExpirationDate = expirationDate,
                CustomerName = customerName,
                ProductCode = productCodeAsEnum,
                LicenseType = CLicenseManager.GetLycenseType(productCodeAsEnum, "0")
            };

            return _commonLicensingAdministration.GetLicenseInformationJson(license);
        }

        /// <summary>
        /// An unknown serial makes GetLicense return null, and this method then returns an empty
        /// string. Otherwise the volume manager renders the license as XML.
        /// </summary>
        public string GetJEELicenseXml(string serialNumber)
        {
            var license = _volumeLicenseManager.GetLicense(serialNumber);

            if (license == null)
            {
                return string.Empty;
            }

            return _volumeLicenseManager.GenerateInputXml(license);
        }

        public bool IsVolumeLicense(string serialNumber)
        {
            return _volumeLicenseManager.IsVolumeLicense(serialNumber);
        }

        /// <summary>
        /// The helper choice follows the installed license, not either computer passed in;
        /// TransferLicense below does the same.
        /// </summary>
        public bool CanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
        {
            var helper = GetLicensingAdministrationHelper();

            return helper.CanTransferLicense(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId, out message);
        }

        public string TransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
        {
            var helper = GetLicensingAdministrationHelper();

            return helper.TransferLicense(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId, out message);
        }

        /// <summary>
        /// Defaults to Restricted. Only a positive volume check on the installed license switches
        /// to Volume, and the factory returns the matching helper.
        /// </summary>
        private ILicensingAdministrationHelper GetLicensingAdministrationHelper()
        {
            var licensingHelperType = LicensingHelperType.Restricted;

            if (_volumeLicenseManager.IsVolumeLicense())
            {
                licensingHelperType = LicensingHelperType.Volume;
            }

            var helper = _helperFactory.GetInstance(licensingHelperType);

            return helper;
        }

        /// <summary>
        /// Makes the same choice as the overload above, but tests the given serial instead of the
        /// installed license. A key the volume manager recognises therefore gets the Volume helper
        /// even when the installed license is restricted.
        /// </summary>
        private ILicensingAdministrationHelper GetLicensingAdministrationHelper(string serialNumber) 
        {
            var licensingHelperType = LicensingHelperType.Restricted;

            if (_volumeLicenseManager.IsVolumeLicense(serialNumber))
            {
                licensingHelperType = LicensingHelperType.Volume;
            }

            var helper = _helperFactory.GetInstance(licensingHelperType);

            return helper;
        }
    }
}
