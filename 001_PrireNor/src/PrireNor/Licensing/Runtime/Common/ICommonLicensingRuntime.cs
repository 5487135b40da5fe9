/*
 * Builds a RuntimeLicense from a CLicense for the runtime licensing code.
 */
using Prirenor.Interfaces.Licensing.Model;
using PrireNor.Licensing;

namespace Prirenor.Licensing.Runtime.Common
{
    internal interface ICommonLicensingRuntime
    {
        RuntimeLicense GetRuntimeLicenseInformation(CLicense license);
    }
}
