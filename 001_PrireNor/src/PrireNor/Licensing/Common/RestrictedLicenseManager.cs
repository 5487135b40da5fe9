/*
 * Gets installed licenses from the licensing library's CLicenseManager, creating a new manager on
 * each call; the cluster variant passes the master node's key through to it.
 */
using Prirenor.Injection.Attributes;
using PrireNor.Licensing;

namespace Prirenor.Licensing.Common
{
	[DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.InstancePerDependency)]
	internal class RestrictedLicenseManager : IRestrictedLicenseManager
	{
		public CLicense GetInstalledClusterLicense(string masterNodeLicenseKey)
		{
			var licenseManager = new CLicenseManager();
			return licenseManager.GetInstalledLicense(masterNodeLicenseKey);
		}

		public CLicense GetInstalledLicense()
		{
			var licenseManager = new CLicenseManager();
			return licenseManager.GetInstalledLicense();
		}
	}
}
