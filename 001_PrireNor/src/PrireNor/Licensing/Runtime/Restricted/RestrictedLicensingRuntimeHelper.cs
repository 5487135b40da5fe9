/*
 * Enforces the restricted license at run time by comparing the licensed user and process counts
 * with the current counts. Each method fetches the license again through the restricted license
 * information helper, so the choice between cluster and installed license happens per call, and
 * reads active users from the user helper. The capacity checks ignore errors from fetching the
 * license; only GetLicense and LicenseIsValid return them.
 */
namespace Prirenor.Licensing.Runtime.Restricted
{
    using System;
    using Prirenor.Interfaces.Licensing;
    using Prirenor.Interfaces.Licensing.Model;
    using Prirenor.Licensing.Runtime.Common;
    using PrireNor.Licensing; // for license classes
    using LicenseType = Prirenor.Interfaces.Licensing.Model.LicenseType;

    internal class RestrictedLicensingRuntimeHelper : ILicensingRuntimeHelper
    {
        private readonly IProcessLicensingHelper _processLicensingHelper;
        private readonly IUserLicensingHelper _userLicensingHelper;
        private readonly ICommonLicensingRuntime _commonLicensingRuntime;
        private readonly IRestrictedLicenseInformationHelper _restrictedLicenseInformationHelper;

        public RestrictedLicensingRuntimeHelper(IProcessLicensingHelper processLicensingHelper, IUserLicensingHelper userLicensingHelper, ICommonLicensingRuntime commonLicensingRuntime, IRestrictedLicenseInformationHelper restrictedLicenseInformationHelper)
        {
            _processLicensingHelper = processLicensingHelper;
            _userLicensingHelper = userLicensingHelper;
            _commonLicensingRuntime = commonLicensingRuntime;
            _restrictedLicenseInformationHelper = restrictedLicenseInformationHelper;
        }

        /// <summary>
        /// Returns null, not an exception, when the license type is Unknown or when registry access
        /// is denied; in the latter case licenseError is RegistryAccess. Other exceptions
        /// propagate.
        /// </summary>
        public RuntimeLicense GetLicense(out LicenseError? licenseError)
        {
            try
            {
                var license = _restrictedLicenseInformationHelper.GetLicenseInformation(out licenseError);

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
            var numUsers = _userLicensingHelper.GetActiveUsers();
            LicenseError? licenseError;
            var license = _restrictedLicenseInformationHelper.GetLicenseInformation(out licenseError);

            // The license counts as full at or above the limit: with 10 licensed users, 10 active
            // users already refuse a new one.
            if (numUsers >= license.Users)
            {
                return false;
            }

            return true;
        }

        public LicenseGroup CanAddGroupOfUsers(int? numUsers)
        {
            var numUsersLoggedIn = _userLicensingHelper.GetActiveUsers();
            LicenseError? licenseError;
            var license = _restrictedLicenseInformationHelper.GetLicenseInformation(out licenseError);

            if (numUsersLoggedIn >= license.Users)
            {
                // No user can be added
                return new NoMoreAvailableLicenses();
            }

            // The grant is the remaining capacity, capped by the request when one is given. With
            // 10 licensed and 7 active users, a request for 5 gets 3, and no request also gets 3.
            return new UserRestrictedLicense(numUsers.HasValue ? Math.Min(numUsers.Value, license.Users - numUsersLoggedIn) : license.Users - numUsersLoggedIn);
        }

        public bool HasLicensedUsersExcedeed()
        {
            var numUsers = _userLicensingHelper.GetActiveUsers();
            LicenseError? licenseError;
            var license = _restrictedLicenseInformationHelper.GetLicenseInformation(out licenseError);

            // True when one more user would pass the limit, so with 10 licensed users it turns
            // true at 10 active users.
            return (numUsers + 1) > license.Users;
        }

        public bool LicenseIsValid(out LicenseError? licenseError)
        {
            var numUsers = _userLicensingHelper.GetActiveUsers();
            var license = _restrictedLicenseInformationHelper.GetLicenseInformation(out licenseError);

            // Checks run in this order and the first failure wins. An expired license fails only
            // if it is a subscription. The user check passes at exactly the limit, unlike
            // CanAddNewUser. Processes are counted only for the BCALISV product code.
            if (license.IsExpired && license.LicenseType == ELicenseType.Subscription)
            {
                // Subscription expired
                licenseError = LicenseError.SubscriptionExpired;
                return false;
            }
            else if (numUsers > license.Users)
            {
                // Number of users exceeded the licensed number
                licenseError = LicenseError.UsersExceeded;
                return false;
            }
            else if (license.ProductCode == EProductCode.BCALISV && _processLicensingHelper.GetActiveProcesses() > license.Processes)
            {
                licenseError = LicenseError.ProcesssesExceeded;
                return false;
            }

            return true;
        }

        public bool AreLicensedUsersLimitNear()
        {
            LicenseError? licenseError;
            var license = _restrictedLicenseInformationHelper.GetLicenseInformation(out licenseError);

            // Near means within two of the limit: with 10 licensed users, 8 active users already
            // return true.
            return _userLicensingHelper.GetActiveUsers() >= license.Users - 2;
        }
    }
}
