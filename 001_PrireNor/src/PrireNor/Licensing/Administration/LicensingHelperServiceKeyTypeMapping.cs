/*
 * Factory that maps each LicensingHelperType key to a helper implementation, which the FactoryBase
 * base class resolves through the dependency injector. Restricted maps to
 * RestrictedLicensingAdministrationHelper and Volume maps to VolumeLicensingAdministrationHelper.
 */
using Prirenor.Injection;
using Prirenor.Injection.Factories;
using Prirenor.Injection.Attributes;

namespace Prirenor.Licensing.Administration
{
	[DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.InstancePerDependency)]
	internal class LicensingHelperServiceKeyTypeMapping : FactoryBase<LicensingHelperType, ILicensingAdministrationHelper>, ILicensingAdministrationHelperFactory
	{
		public LicensingHelperServiceKeyTypeMapping(IDependencyInjector injector) : base(injector)
		{
		}

		protected override System.Collections.Generic.Dictionary<LicensingHelperType, Bind.TypeBinding<ILicensingAdministrationHelper>> Types
		{
			get
			{
				// A new dictionary is built on every read of Types; a new helper type needs an
				// entry here before the factory can resolve it.
				return new System.Collections.Generic.Dictionary<LicensingHelperType, Bind.TypeBinding<ILicensingAdministrationHelper>>
				{                    
					{LicensingHelperType.Restricted,Bind.To<RestrictedLicensingAdministrationHelper>()},
					{LicensingHelperType.Volume, Bind.To<VolumeLicensingAdministrationHelper>()}
				};
			}
		}
	}
}
