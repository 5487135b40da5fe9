/*
 * Maps a CResponse to the Response model and renders a CLicense as license-information JSON.
 */
using Prirenor.Interfaces.Licensing.Model;
using PrireNor.Licensing;

namespace Prirenor.Licensing.Administration
{
    internal interface ICommonLicensingAdministration
    {
        Response GetResponse(CResponse webResponse);

        string GetLicenseInformationJson(CLicense license);
    }
}
