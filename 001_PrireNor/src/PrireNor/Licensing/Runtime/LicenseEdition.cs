/*
 * Three fixed LicenseGroup kinds, each set in an internal constructor so only this assembly can
 * create them. A capped group stores a given user count, an exhausted group is marked by
 * NumLicenses -1, and an unlimited group sets IsUnlimited with int.MaxValue.
 */
using Prirenor.Interfaces.Licensing;
using Prirenor.Interfaces.Licensing.Model;

namespace Prirenor.Licensing.Runtime
{
    /// <summary>User restricted license</summary>
    public sealed class UserRestrictedLicense : LicenseGroup
    {
        internal UserRestrictedLicense(int maxNumUsers)
        {
            this.IsUnlimited = false;
            // The count is stored as given, with no check, so zero or negative values pass
            // through.
            this.NumLicenses = maxNumUsers;
        }
    }

    /// <summary>"No more available licenses" license</summary>
    public sealed class NoMoreAvailableLicenses : LicenseGroup
    {
        internal NoMoreAvailableLicenses()
        {
            this.IsUnlimited = false;
            this.NumLicenses = -1;
        }
    }

    /// <summary>Unlimited licenses license</summary>
    public sealed class UnlimitedLicenses : LicenseGroup
    {
        internal UnlimitedLicenses()
        {
            this.IsUnlimited = true;
            this.NumLicenses = int.MaxValue;
        }
    }
}
