/*
 * Public licensing entry point that forwards each licensing question to the helper chosen for the
 * current setup. Each call picks between the restricted and volume helpers afresh: it asks the
 * volume license manager, reads two settings and checks the environment type, then asks the keyed
 * helper factory for that instance. Only the environment type is cached, lazily on first use; the
 * other inputs are read on every call.
 */
namespace Prirenor.Licensing.Runtime
{
    using System;
    using Prirenor.DA;
    using Prirenor.DA.Defs;
    using Prirenor.Injection.Attributes;
    using Prirenor.Interfaces.Licensing;
    using Prirenor.Interfaces.Licensing.Model;
    using Prirenor.Licensing.Common;
    using Prirenor.Settings;

    [DefaultInterfaceImplementationAttribute(LifetimeScope = LifetimeScopeType.Singleton)]
    internal class LicensingRuntime : ILicensingRuntime
    {
        private readonly ILicensingRuntimeHelperFactory _helperFactory;
        private readonly IVolumeLicenseManager _volumeLicenseManager;
        /// <summary>
        /// Computed by CDAUtil.GetEnvironmentType at most once, on first access, and then reused
        /// for this singleton's lifetime.
        /// </summary>
        private readonly Lazy<EEnvironmentType> _currentEnvironment;

        public LicensingRuntime(ILicensingRuntimeHelperFactory helperFactory, IVolumeLicenseManager volumeLicenseManager)
        {
            _helperFactory = helperFactory;
            _volumeLicenseManager = volumeLicenseManager;
            _currentEnvironment = new Lazy<EEnvironmentType>(CDAUtil.GetEnvironmentType);
        }

        public RuntimeLicense GetLicense(out LicenseError? licenseError)
        {
            return GetLicensingRuntimeHelper().GetLicense(out licenseError);
        }

        public bool CanAddNewUser()
        {
            return GetLicensingRuntimeHelper().CanAddNewUser();
        }

        public LicenseGroup CanAddGroupOfUsers(int? numUsers = null)
        {
            return GetLicensingRuntimeHelper().CanAddGroupOfUsers(numUsers);
        }

        public bool HasLicensedUsersExcedeed()
        {
            return GetLicensingRuntimeHelper().HasLicensedUsersExcedeed();
        }

        public bool LicenseIsValid(out LicenseError? licenseError)
        {
            return GetLicensingRuntimeHelper().LicenseIsValid(out licenseError);
        }

        public bool AreLicensedUsersLimitNear()
        {
            return GetLicensingRuntimeHelper().AreLicensedUsersLimitNear();
        }

        /// <summary>
        /// Does not depend on the selected helper.
        /// </summary>
        public int GetTrialUsers()
        {
            return PrireNor.Licensing.CLicenseManager.InitialUsers;
        }

        /// <summary>
        /// Restricted is the default. A volume license, the cloud setting, or the development
        /// environment together with the development licence setting each switches the choice to
        /// Volume. For example, a restricted license on an engine with EngineRunningInCloud set to
        /// true still gets the volume helper.
        /// </summary>
        private ILicensingRuntimeHelper GetLicensingRuntimeHelper()
        {
            var licensingHelperType = LicensingHelperType.Restricted;
            if (_volumeLicenseManager.IsVolumeLicense())
            {
                licensingHelperType = LicensingHelperType.Volume;
            }

            if (IsRunningInCloud())
            {
                licensingHelperType = LicensingHelperType.Volume;
            }

            if (IsDevelopmentEnvironment() && IsDevelopmentLicences())
            {
                licensingHelperType = LicensingHelperType.Volume;
            }

            return _helperFactory.GetInstance(licensingHelperType);
        }
        
        private static bool IsRunningInCloud()
        {
            bool engineRunningInCloud;
            var settingValue = CSettingsFactory.Settings["EngineRunningInCloud"];
            // A missing or non-boolean setting counts as false. TryParse ignores case, so "True"
            // and "true" both enable it.
            return settingValue != null && Boolean.TryParse(settingValue, out engineRunningInCloud) && engineRunningInCloud;
        }

        private bool IsDevelopmentEnvironment()
        {
            return _currentEnvironment.Value == EEnvironmentType.Development;
        }

        private bool IsDevelopmentLicences()
        {
            var settingValue = CSettingsFactory.Settings["DevLicInCloud"]; // DevLicInCloud => Development licences executed in cloud. This is needed to run test by QA team
            bool isDevLicence;
            return settingValue != null && bool.TryParse(settingValue,out isDevLicence) && isDevLicence;
        }
    }
}
