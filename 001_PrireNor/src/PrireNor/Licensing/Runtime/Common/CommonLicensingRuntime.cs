/*
 * Turns an installed CLicense into the RuntimeLicense model returned to callers, pairing the
 * licensed limits with current usage. The licensed figures are copied from the license, while
 * active processes and users are counted through the process and user helpers at call time. The
 * license type is then mapped from the internal enum to the public one.
 */
namespace Prirenor.Licensing.Runtime.Common
{
    using PrireNor.Licensing;
    using Prirenor.Injection.Attributes;
    using Prirenor.Interfaces.Licensing;
    using Prirenor.Interfaces.Licensing.Model;

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    internal class CommonLicensingRuntime : ICommonLicensingRuntime
    {
        private readonly IProcessLicensingHelper _processLicensingHelper;

        private readonly IUserLicensingHelper _userLicensingHelper;

        public CommonLicensingRuntime(IProcessLicensingHelper processLicensingHelper, IUserLicensingHelper userLicensingHelper)
        {
            _processLicensingHelper = processLicensingHelper;
            _userLicensingHelper = userLicensingHelper;
        }

        /// <summary>
        /// license must not be null, since its fields are read directly while the result is built.
        /// </summary>
        public RuntimeLicense GetRuntimeLicenseInformation(CLicense license)
        {
            var runtimeLicense = new RuntimeLicense
            {
                LicenseInformation = new LicenseInformation
                {
                    CustomerName = license.CustomerName,
                    ExpirationDate = license.ExpirationDate,
                    LicensedProcesses = license.Processes,
                    LicensedUsers = license.Users,
                    IsCluster = license.IsCluster
                },
                ActiveProcessses = _processLicensingHelper.GetActiveProcesses(),
                ActiveUsers = _userLicensingHelper.GetActiveUsers()
            };

            // Only Perpetual, Subscription and Volume are mapped. Any other value, such as
            // Unknown, leaves LicenseType unset by this method.
            switch (license.LicenseType)
            {
                case ELicenseType.Perpetual:
                    runtimeLicense.LicenseInformation.LicenseType = LicenseType.Perpetual;
                    break;
                case ELicenseType.Subscription:
                    runtimeLicense.LicenseInformation.LicenseType = LicenseType.Subscription;
                    break;
                case ELicenseType.Volume:
                    runtimeLicense.LicenseInformation.LicenseType = LicenseType.Volume;
                    break;
            }

            return runtimeLicense;
        }
    }
}
