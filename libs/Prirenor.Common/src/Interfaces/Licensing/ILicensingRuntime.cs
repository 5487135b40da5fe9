using Prirenor.Interfaces.Licensing.Model;

namespace Prirenor.Interfaces.Licensing
{
    /// <summary>
    /// The licence in force and its user limits.
    /// </summary>
    public interface ILicensingRuntime
    {
        /// <summary>
        /// The licence in force with the active users and processes; null when none.
        /// </summary>
        RuntimeLicense GetLicense(out LicenseError? licenseError);

        /// <summary>
        /// Whether one more user may be added.
        /// </summary>
        bool CanAddNewUser();

        /// <summary>
        /// How many of the given number of users (all that are free, when none is given) may be added.
        /// </summary>
        LicenseGroup CanAddGroupOfUsers(int? numUsers = null);

        /// <summary>
        /// Whether the active users have reached the licensed number.
        /// </summary>
        bool HasLicensedUsersExcedeed();

        /// <summary>
        /// Whether the licence holds; licenseError says why not.
        /// </summary>
        bool LicenseIsValid(out LicenseError? licenseError);

        /// <summary>
        /// Whether the active users are near the licensed number.
        /// </summary>
        bool AreLicensedUsersLimitNear();

        /// <summary>
        /// How many users the trial licence allows.
        /// </summary>
        int GetTrialUsers();
    }
}
