/*
 * Chooses where the restricted license comes from: the locally installed license or, on a cluster,
 * the cluster license. When IsPrirenorXpress reports true, the installed license is always used.
 * Otherwise, defined farm nodes send the call to the restricted cluster runtime, whose error is
 * passed back, and no farm nodes means the installed license again.
 */
namespace Prirenor.Licensing.Runtime.Restricted
{
    using PrireNor.Licensing;
    using Prirenor.Injection.Attributes;
    using Prirenor.Interfaces.Licensing;
    using Prirenor.Interfaces.Licensing.Model;
    using Prirenor.Licensing.Common;
    using Prirenor.Licensing.Runtime.Cluster;

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    internal class RestrictedLicenseInformationHelper : IRestrictedLicenseInformationHelper
    {
        private readonly IRestrictedLicenseManager _restrictedLicenseManager;
        private readonly PrireNor.Commons.ICommonUtilities _commonUtilities;
        private readonly IClusterLicensingHelper _clusterLicensingHelper;
        private readonly IRestrictedClusterLicensingRuntime _restrictedClusterLicensingRuntime;

        public RestrictedLicenseInformationHelper(IRestrictedLicenseManager restrictedLicenseManager, PrireNor.Commons.ICommonUtilities commonUtilities, IClusterLicensingHelper clusterLicensingHelper, IRestrictedClusterLicensingRuntime restrictedClusterLicensingRuntime)
        {
            _restrictedLicenseManager = restrictedLicenseManager;
            _commonUtilities = commonUtilities;
            _clusterLicensingHelper = clusterLicensingHelper;
            _restrictedClusterLicensingRuntime = restrictedClusterLicensingRuntime;
        }

        /// <summary>
        /// Gets the license information
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#", Justification = "Using out to avoid break the signature")]
        public CLicense GetLicenseInformation(out LicenseError? licenseError)
        {
            // Cleared first so that both installed-license paths report no error; only the cluster
            // path can set one.
            licenseError = null;
            if (_commonUtilities.IsPrirenorXpress())
            {
                // Xpress environment, there is not possible to have a cluster environment there
                return _restrictedLicenseManager.GetInstalledLicense();
            }

            // Whether farm nodes are defined decides the source. The cluster runtime returns its
            // license even when it records an error, so in that case callers get both a license
            // and an error.
            return _clusterLicensingHelper.IsFarmNodesDefined()
                       ? _restrictedClusterLicensingRuntime.GetClusterLicense(out licenseError)
                       : _restrictedLicenseManager.GetInstalledLicense();
        }
    }
}
