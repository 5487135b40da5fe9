/*
 * Runtime helper for volume licensing that reports the license details but places no user limit.
 * GetLicense goes through the volume license information helper and the common runtime. Each
 * capacity check returns a fixed answer that always allows more users and never reports the
 * license as invalid.
 */
namespace Prirenor.Licensing.Runtime.Volume
{
    using System;
    using Prirenor.Interfaces.Licensing.Model;
    using Prirenor.Licensing.Runtime.Common;

    internal class VolumeLicensingRuntimeHelper : ILicensingRuntimeHelper
    {
        private readonly ICommonLicensingRuntime _commonLicensingRuntime;
        private readonly IVolumeLicenseInformationHelper _volumeLicenseInformationHelper;

        public VolumeLicensingRuntimeHelper(ICommonLicensingRuntime commonLicensingRuntime, IVolumeLicenseInformationHelper volumeLicenseInformationHelper)
        {
            _commonLicensingRuntime = commonLicensingRuntime;
            _volumeLicenseInformationHelper = volumeLicenseInformationHelper;
        }

        /// <summary>
        /// Like the restricted helper, returns null for an Unknown license type and for denied
        /// registry access, the latter with RegistryAccess as the error.
        /// </summary>
        public RuntimeLicense GetLicense(out LicenseError? licenseError)
        {
            try
            {
                licenseError = null;
                var license = _volumeLicenseInformationHelper.GetLicenseInformation(out licenseError);

                // If there is no valid trial license installed
                if (license.LicenseType == PrireNor.Licensing.ELicenseType.Unknown)
                {
                    return null;
                }

                return _commonLicensingRuntime.GetRuntimeLicenseInformation(license);
            }
            catch (UnauthorizedAccessException)
            {
                licenseError = LicenseError.RegistryAccess;
                return null;
            }
        }

        public bool CanAddNewUser()
        {
            return true;
        }

        public LicenseGroup CanAddGroupOfUsers(int? numUsers)
        {
            return new UnlimitedLicenses();
        }

        public bool HasLicensedUsersExcedeed()
        {
            return false;
        }

        /// <summary>
        /// The license is not fetched here, so no cluster error from the information helper reaches
        /// callers.
        /// </summary>
        public bool LicenseIsValid(out LicenseError? licenseError)
        {
            licenseError = null;

            return true;
        }

        public bool AreLicensedUsersLimitNear()
        {
            return false;
        }
    }
}
