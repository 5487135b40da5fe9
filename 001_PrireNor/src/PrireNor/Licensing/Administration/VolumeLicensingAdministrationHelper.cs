/*
 * Serves the same administration interface for volume licenses, which IVolumeLicenseManager checks
 * locally. Key verification still tries the restricted backend first. Activation, update and the
 * transfer check return fixed answers without calling any service. Installed-license and cluster
 * data come from the volume manager.
 */
using Prirenor.Interfaces.Licensing.Model;
using Prirenor.Licensing.Common;
using PrireNor.Licensing;

namespace Prirenor.Licensing.Administration
{
	internal class VolumeLicensingAdministrationHelper : ILicensingAdministrationHelper
	{
		private readonly ICommonLicensingAdministration _commonLicensingAdministration;
		private readonly IVolumeLicenseManager _volumeLicenseManager;
		private readonly IRestrictedLicenseAdministration _restrictedLicenseAdministration;

		public VolumeLicensingAdministrationHelper(ICommonLicensingAdministration commonLicensingAdministration, IVolumeLicenseManager volumeLicenseManager, IRestrictedLicenseAdministration restrictedLicenseAdministration)
		{
			_commonLicensingAdministration = commonLicensingAdministration;
			_volumeLicenseManager = volumeLicenseManager;
			_restrictedLicenseAdministration = restrictedLicenseAdministration;
		}

		public Response VerifyKey(string sKey)
		{
			// The restricted check runs first, and the volume test runs only if it throws; a key
			// that the backend answers with an error response is returned as that error and never
			// reaches the volume check.
			try
			{
				var webResponse = _restrictedLicenseAdministration.VerifyKey(sKey);
				return _commonLicensingAdministration.GetResponse(webResponse);
			}
			catch
			{
				// Example: the backend throws for a volume serial and IsVolumeLicense parses it as
				// Volume, so the caller gets ValidKey with "Key Valid"; a serial that does not
				// validate, or parses to another type, yields Error.
				if (_volumeLicenseManager.IsVolumeLicense(sKey))
				{
					return new Response
					{
						ResponseType = ResponseType.ValidKey,
						Message = "Key Valid"
					};
				}

				return new Response
				{
					ResponseType = ResponseType.Error,
					Message = "Key not valid"
				};
			}
		}

		/// <summary>
		/// Echoes the key back as the activation key with Success; computerName, macAddress and
		/// edition are not used.
		/// </summary>
		public Response ActivateLicense(string key, string computerName, string macAddress, string edition = "")
		{
			return new Response
			{
				ResponseType = ResponseType.Success,
				ActivationKey = key,
				Message = "Key activated"
			};
		}

		public Response UpdateLicense(string serialKey, string computerName, string macAddress)
		{
			return new Response
			{
				ResponseType = ResponseType.Warning,
				Message = "Volume license does not update"
			};
		}

		public string GetInstalledLicense()
		{
			var license = _volumeLicenseManager.GetInstalledLicense();

			return _commonLicensingAdministration.GetLicenseInformationJson(license);
		}

		public string GetClusterLicense()
		{
			return _volumeLicenseManager.GetClusterLicense();
		}

		public bool CanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
		{
			message = string.Empty;
			return true;
		}

		/// <summary>
		/// Returns the installed volume serial; VolumeLicenseManager gives an empty string when no
		/// license file is found.
		/// </summary>
		public string TransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
		{
			message = string.Empty;
			return _volumeLicenseManager.GetInstalledSerial();
		}
	}
}
