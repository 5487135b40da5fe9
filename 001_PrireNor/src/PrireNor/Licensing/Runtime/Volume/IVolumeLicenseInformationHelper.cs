/*
 * Volume counterpart: returns a CLicense and reports any LicenseError through the nullable out
 * parameter.
 */
using Prirenor.Interfaces.Licensing.Model;
using PrireNor.Licensing;

namespace Prirenor.Licensing.Runtime.Volume
{
    internal interface IVolumeLicenseInformationHelper
    {
        CLicense GetLicenseInformation(out LicenseError? licenseError);
    }
}
