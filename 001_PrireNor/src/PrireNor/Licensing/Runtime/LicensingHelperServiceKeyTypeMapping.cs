/*
 * Keyed factory that maps each LicensingHelperType to the ILicensingRuntimeHelper implementation
 * the dependency injector builds for it. Restricted maps to RestrictedLicensingRuntimeHelper and
 * Volume to VolumeLicensingRuntimeHelper. The explicit interface members forward to FactoryBase,
 * which resolves instances through the injector passed to the constructor.
 */
namespace Prirenor.Licensing.Runtime
{
    using Prirenor.Injection;
    using Prirenor.Injection.Attributes;
    using Prirenor.Injection.Factories;
    using static Prirenor.Injection.Factories.Bind;
    using Prirenor.Licensing.Runtime.Restricted;
    using Prirenor.Licensing.Runtime.Volume;
    using System.Collections.Generic;

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    internal class LicensingHelperServiceKeyTypeMapping : FactoryBase<LicensingHelperType, ILicensingRuntimeHelper>, ILicensingRuntimeHelperFactory
    {
        public LicensingHelperServiceKeyTypeMapping(IDependencyInjector injector)
            : base(injector)
        {
        }

        /// <summary>
        /// A new dictionary is built on each read of this property. Adding a helper type means
        /// adding an entry here; a key with no entry is left to FactoryBase to handle.
        /// </summary>
        protected override Dictionary<LicensingHelperType, TypeBinding<ILicensingRuntimeHelper>> Types
        {
            get
            {
                return new Dictionary<LicensingHelperType, TypeBinding<ILicensingRuntimeHelper>>
                           {
                               { LicensingHelperType.Restricted, Bind.To<RestrictedLicensingRuntimeHelper>() },
                               { LicensingHelperType.Volume, Bind.To<VolumeLicensingRuntimeHelper>() }
                           };
            }
        }

        ILicensingRuntimeHelper IFactory<LicensingHelperType, ILicensingRuntimeHelper>.GetInstance(LicensingHelperType key)
        {
            return base.GetInstance(key);
        }

        bool IFactory<LicensingHelperType, ILicensingRuntimeHelper>.TryGetInstance(LicensingHelperType key, out ILicensingRuntimeHelper instance)
        {
            return base.TryGetInstance(key, out instance);
        }

        Dictionary<LicensingHelperType, ILicensingRuntimeHelper> IFactory<LicensingHelperType, ILicensingRuntimeHelper>.GetAllInstances()
        {
            return base.GetAllInstances();
        }

        /// <summary>
        /// assistedFields is passed through unchanged to the base factory.
        /// </summary>
        ILicensingRuntimeHelper IFactory<LicensingHelperType, ILicensingRuntimeHelper>.GetInstance(LicensingHelperType key, System.Func<object, object>[] assistedFields)
        {
            return base.GetInstance(key, assistedFields);
        }
    }
}
