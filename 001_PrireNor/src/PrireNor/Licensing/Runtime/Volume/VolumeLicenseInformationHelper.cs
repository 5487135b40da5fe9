/*
 * Chooses where the volume license comes from, mirroring the restricted information helper but
 * backed by the volume license manager and the volume cluster runtime. When IsPrirenorXpress
 * reports true, the installed license is used. Otherwise, defined farm nodes select the cluster
 * license and its error, and no farm nodes select the installed license.
 */
namespace Prirenor.Licensing.Runtime.Volume
{
    using PrireNor.Licensing;
    using Prirenor.Injection.Attributes;
    using Prirenor.Interfaces.Licensing;
    using Prirenor.Interfaces.Licensing.Model;
    using Prirenor.Licensing.Common;
    using Prirenor.Licensing.Runtime.Cluster;

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    internal class VolumeLicenseInformationHelper : IVolumeLicenseInformationHelper
    {
        private readonly IVolumeLicenseManager _volumeLicenseManager;
        private readonly PrireNor.Commons.ICommonUtilities _commonUtilities;
        private readonly IClusterLicensingHelper _clusterLicensingHelper;
        private readonly IVolumeClusterLicensingRuntime _volumeClusterLicensingRuntime;

        public VolumeLicenseInformationHelper(IVolumeLicenseManager volumeLicenseManager, PrireNor.Commons.ICommonUtilities commonUtilities, IClusterLicensingHelper clusterLicensingHelper, IVolumeClusterLicensingRuntime volumeClusterLicensingRuntime)
        {
            _volumeLicenseManager = volumeLicenseManager;
            _commonUtilities = commonUtilities;
            _clusterLicensingHelper = clusterLicensingHelper;
            _volumeClusterLicensingRuntime = volumeClusterLicensingRuntime;
        }

        public CLicense GetLicenseInformation(out LicenseError? licenseError)
        {
            // Only the cluster path can set an error; both installed-license returns leave it
            // null.
            licenseError = null;
            if (_commonUtilities.IsPrirenorXpress())
            {
                // Xpress environment, there is not possible to have a cluster environment there
                return _volumeLicenseManager.GetInstalledLicense();
            }

            // The cluster runtime's license comes back even when it sets an error, so a caller
            // gets both.
            return _clusterLicensingHelper.IsFarmNodesDefined()
                       ? _volumeClusterLicensingRuntime.GetClusterLicense(out licenseError)
                       : _volumeLicenseManager.GetInstalledLicense();
        }
    }
}
