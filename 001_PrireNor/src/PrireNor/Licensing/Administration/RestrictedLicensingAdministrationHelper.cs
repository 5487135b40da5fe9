/*
 * Serves the administration interface for restricted licenses by forwarding each call to
 * IRestrictedLicenseAdministration. Verify, activate and update return a CResponse, which is
 * converted through ICommonLicensingAdministration.GetResponse. The installed license is turned
 * into JSON by the same common helper. Cluster and transfer calls return the backend's values
 * unchanged.
 */
using Prirenor.Interfaces.Licensing.Model;
using Prirenor.Licensing;
using PrireNor.Licensing;

namespace Prirenor.Licensing.Administration
{
	internal class RestrictedLicensingAdministrationHelper : ILicensingAdministrationHelper
	{
		private readonly ICommonLicensingAdministration _commonLicensingAdministration;
		private readonly IRestrictedLicenseAdministration _restrictedLicenseAdministration;

		public RestrictedLicensingAdministrationHelper(ICommonLicensingAdministration commonLicensingAdministration, IRestrictedLicenseAdministration restrictedLicenseAdministration)
		{
			_commonLicensingAdministration = commonLicensingAdministration;
			_restrictedLicenseAdministration = restrictedLicenseAdministration;
		}

		public Response VerifyKey(string sKey)
		{
			var webResponse = _restrictedLicenseAdministration.VerifyKey(sKey);
			return _commonLicensingAdministration.GetResponse(webResponse);
		}

		public Response ActivateLicense(string key, string computerName, string macAddress, string edition = "")
		{
			var webResponse = _restrictedLicenseAdministration.ActivateLicense(key, computerName, macAddress, edition);
			return _commonLicensingAdministration.GetResponse(webResponse);
		}

		public Response UpdateLicense(string serialKey, string computerName, string macAddress)
		{
			var webResponse = _restrictedLicenseAdministration.UpdateLicense(serialKey, computerName, macAddress);
			return _commonLicensingAdministration.GetResponse(webResponse);
		}

		/// <summary>
		/// A Trial license gives an empty string instead of JSON, so an empty result tells callers
		/// that no non-trial license is installed; every other type is serialized by the common
		/// helper.
		/// </summary>
		public string GetInstalledLicense()
		{
			var license = _restrictedLicenseAdministration.GetInstalledLicense();

			if (license.LicenseType == ELicenseType.Trial)
			{
				return string.Empty;
			}

			return _commonLicensingAdministration.GetLicenseInformationJson(license);
		}

		public string GetClusterLicense()
		{
			return _restrictedLicenseAdministration.GetClusterLicense();
		}

		/// <summary>
		/// Pure pass-through: both the result and the out message come straight from the restricted
		/// backend call.
		/// </summary>
		public bool CanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
		{
			return _restrictedLicenseAdministration.CanTransferLicense(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId, out message);
		}

		public string TransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
		{
			return _restrictedLicenseAdministration.TransferLicense(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId, out message);
		}
	}
}
