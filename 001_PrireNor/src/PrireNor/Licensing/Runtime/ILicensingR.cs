/*
 * Runtime license checks: fetching the license with an optional LicenseError, testing validity,
 * and querying user limits. The file also declares a LicensingHelperType separate from the
 * Administration enum.
 */
using Prirenor.Interfaces.Licensing.Model;

namespace Prirenor.Licensing.Runtime
{
    internal interface ILicensingRuntimeHelper
    {
        RuntimeLicense GetLicense(out LicenseError? licenseError);

        bool CanAddNewUser();

        bool HasLicensedUsersExcedeed();

        bool LicenseIsValid(out LicenseError? licenseError);

        bool AreLicensedUsersLimitNear();

        LicenseGroup CanAddGroupOfUsers(int? numUsers = null);
    }

    internal enum LicensingHelperType
    {
        Restricted,
        Volume
    }
}
