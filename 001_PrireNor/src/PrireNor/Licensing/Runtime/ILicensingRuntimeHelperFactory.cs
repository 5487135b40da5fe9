using Prirenor.Injection.Factories;

namespace Prirenor.Licensing.Runtime
{
    /// <summary>
    /// Gives the runtime helper of each licensing mode.
    /// </summary>
    internal interface ILicensingRuntimeHelperFactory : IFactory<LicensingHelperType, ILicensingRuntimeHelper>
    {
    }
}
