using Prirenor.Injection.Factories;

namespace Prirenor.Licensing.Administration
{
    /// <summary>
    /// Gives the administration helper of each licensing mode.
    /// </summary>
    internal interface ILicensingAdministrationHelperFactory : IFactory<LicensingHelperType, ILicensingAdministrationHelper>
    {
    }
}
