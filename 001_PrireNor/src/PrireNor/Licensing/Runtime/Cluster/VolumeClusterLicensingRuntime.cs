/*
 * Looks up the volume cluster license and records cluster setup problems in an out error,
 * following the same steps as the restricted cluster runtime but with the volume license manager.
 * The master key and this node's MAC entry come from the cluster helper, and the entry is looked
 * up by machine name and then by local IP address. The license is returned whatever error was
 * recorded.
 */
namespace Prirenor.Licensing.Runtime.Cluster
{
    using PrireNor.Licensing;
    using Prirenor.Injection.Attributes;
    using Prirenor.Interfaces.Licensing;
    using Prirenor.Interfaces.Licensing.Model;
    using Prirenor.Licensing.Common;

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    internal class VolumeClusterLicensingRuntime : IVolumeClusterLicensingRuntime
    {
        private readonly IVolumeLicenseManager _volumeLicenseManager;
        private readonly IClusterLicensingHelper _clusterLicensingHelper;
        private readonly PrireNor.Commons.ICommonUtilities _commonUtilities;

        public VolumeClusterLicensingRuntime(IVolumeLicenseManager volumeLicenseManager, IClusterLicensingHelper clusterLicensingHelper, PrireNor.Commons.ICommonUtilities commonUtilities)
        {
            _volumeLicenseManager = volumeLicenseManager;
            _clusterLicensingHelper = clusterLicensingHelper;
            _commonUtilities = commonUtilities;
        }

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

                // This second lookup runs only when the machine-name lookup gave null or empty.
                macAddress = _clusterLicensingHelper.GetNodeMAC(ipAddress);
                if (string.IsNullOrEmpty(macAddress))
                    licenseError = LicenseError.ClusterMacNotDefined;
            }

            // The entry is compared with the local MAC whether or not it is encrypted. A mismatch
            // is reported as ClusterMacNotDefined, the same error as a missing entry.
            if (_clusterLicensingHelper.AreMACDifferents(macAddress, _commonUtilities.GetMACAddress()))
                licenseError = LicenseError.ClusterMacNotDefined;

            return _volumeLicenseManager.GetInstalledClusterLicense(masterLicenseCode);
        }
    }
}
