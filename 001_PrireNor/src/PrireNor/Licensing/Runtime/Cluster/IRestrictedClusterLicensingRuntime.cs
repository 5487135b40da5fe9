/*
 * Looks up the restricted cluster license. A failure reason, if any, comes back in the nullable
 * LicenseError.
 */
using Prirenor.Interfaces.Licensing.Model;
using PrireNor.Licensing;

namespace Prirenor.Licensing.Runtime.Cluster
{
    internal interface IRestrictedClusterLicensingRuntime
    {
        CLicense GetClusterLicense(out LicenseError? licenseError);
    }
}
