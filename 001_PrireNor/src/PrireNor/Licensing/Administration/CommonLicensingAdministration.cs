/*
 * Translates licensing-library results into the application's own model. GetResponse copies a
 * CResponse's key and message and maps its EResponseType onto the matching ResponseType.
 * GetLicenseInformationJson copies a CLicense's customer, expiry, process and user counts and
 * cluster flag into LicenseInformation, maps its license type, and serializes the result to JSON
 * with Json.NET. Both administration helpers pass their backend results through these two methods.
 */
using PrireNor.Licensing;
using Prirenor.Injection.Attributes;
using Prirenor.Interfaces.Licensing.Model;
using Newtonsoft.Json;

namespace Prirenor.Licensing.Administration
{
	[DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.InstancePerDependency)]
	internal class CommonLicensingAdministration : ICommonLicensingAdministration
	{
		public Response GetResponse(CResponse webResponse)
		{
			var response = new Response
			{
                ActivationKey = webResponse.ActivationKey,
                Message = webResponse.Message
			};

			// Each case maps to the member of the same name; an EResponseType outside these five
			// leaves ResponseType at the value Response starts with.
			switch (webResponse.ResponseType)
			{

				case EResponseType.Error:
					response.ResponseType = ResponseType.Error;
					break;
				case EResponseType.Warning:
					response.ResponseType = ResponseType.Warning;
					break;
				case EResponseType.ValidKey:
					response.ResponseType = ResponseType.ValidKey;
					break;
                case EResponseType.ActivationKey:
					response.ResponseType = ResponseType.ActivationKey;
					break;
				case EResponseType.Success:
					response.ResponseType = ResponseType.Success;
					break;
			}
			return response;
		}

		public string GetLicenseInformationJson(CLicense license)
		{
			var licenseInformation = new LicenseInformation
			{
				CustomerName = license.CustomerName,
				ExpirationDate = license.ExpirationDate,
				LicensedProcesses = license.Processes,
				LicensedUsers = license.Users,
				IsCluster = license.IsCluster
			};

			// Only Perpetual, Subscription and Volume are mapped; Trial, NotForResale or any other
			// type leaves LicenseType at its initial value in the JSON.
			switch (license.LicenseType)
			{
				case ELicenseType.Perpetual:
					licenseInformation.LicenseType = LicenseType.Perpetual;
					break;
				case ELicenseType.Subscription:
					licenseInformation.LicenseType = LicenseType.Subscription;
					break;
				case ELicenseType.Volume:
					licenseInformation.LicenseType = LicenseType.Volume;
					break;
			}

			return JsonConvert.SerializeObject(licenseInformation);
		}
	}
}
