/*
 * Looks up the restricted cluster license and records cluster setup problems in an out error. It
 * reads the master node's license key and this node's MAC entry, looking the node up by machine
 * name and then by local IP address. An encrypted entry is then compared with the local MAC. The
 * license from the restricted license manager is returned whatever error was recorded.
 */
namespace Prirenor.Licensing.Runtime.Cluster
{
    using PrireNor.Licensing;
    using Prirenor.Injection.Attributes;
    using Prirenor.Interfaces.Licensing;
    using Prirenor.Interfaces.Licensing.Model;
    using Prirenor.Licensing.Common;

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    internal class RestrictedClusterLicensingRuntime : IRestrictedClusterLicensingRuntime
    {
        private readonly IRestrictedLicenseManager _restrictedLicenseManager;
        private readonly IClusterLicensingHelper _clusterLicensingHelper;
        private readonly PrireNor.Commons.ICommonUtilities _commonUtilities;

        public RestrictedClusterLicensingRuntime(IRestrictedLicenseManager restrictedLicenseManager, IClusterLicensingHelper clusterLicensingHelper, PrireNor.Commons.ICommonUtilities commonUtilities)
        {
            _restrictedLicenseManager = restrictedLicenseManager;
            _clusterLicensingHelper = clusterLicensingHelper;
            _commonUtilities = commonUtilities;
        }

        /// <summary>
        /// Later checks overwrite earlier errors: with no master key and no MAC entry found, the
        /// caller gets ClusterMacNotDefined rather than NoClusterLicenseKey.
        /// </summary>
        public CLicense GetClusterLicense(out LicenseError? licenseError)
        {
            var masterLicenseCode = _clusterLicensingHelper.GetMasterNodeLicensekey();
            var macAddress = _clusterLicensingHelper.GetNodeMAC(System.Environment.MachineName);

            licenseError = null;

            if (string.IsNullOrEmpty(masterLicenseCode))
                licenseError = LicenseError.NoClusterLicenseKey;
            if (string.IsNullOrEmpty(macAddress))
            {
                var ipAddress = _commonUtilities.GetLocalIPAddress();

                macAddress = _clusterLicensingHelper.GetNodeMAC(ipAddress);
                if (string.IsNullOrEmpty(macAddress))
                    licenseError = LicenseError.ClusterMacNotDefined;
            }

            // Only an entry reported as encrypted is compared with the local MAC; a plain entry
            // skips the comparison.
            if (_clusterLicensingHelper.IsEncrypted(macAddress))
                if (_clusterLicensingHelper.AreMACDifferents(macAddress, _commonUtilities.GetMACAddress()))
                    licenseError = LicenseError.ClusterMacNotDefined;

            return _restrictedLicenseManager.GetInstalledClusterLicense(masterLicenseCode);
        }
    }
}
