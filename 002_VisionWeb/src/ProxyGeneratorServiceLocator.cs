using Prirenor.Injection.ServiceLocator;
using Prirenor.Injection;
using System.Runtime.InteropServices;

namespace Vision.Web
{
    /// <summary>
    /// Introduced as an adapter for legacy code bases.
    /// </summary>
    [ComVisible(false)]
    public class ProxyGeneratorServiceLocator : GlobalLazyComponentForLegacyCode<IProxyGeneratorFacade>
    {
    }
}
