/*
 * Reads restricted license information, returning a CLicense and reporting any LicenseError
 * through the nullable out parameter.
 */
using Prirenor.Interfaces.Licensing.Model;
using PrireNor.Licensing;

namespace Prirenor.Licensing.Runtime.Restricted
{
    internal interface IRestrictedLicenseInformationHelper
    {
        CLicense GetLicenseInformation(out LicenseError? licenseError);
    }
}
