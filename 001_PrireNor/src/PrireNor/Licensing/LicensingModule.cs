using Prirenor.Injection.Registration;
using System.Reflection;
using Prirenor.Settings;
using PrireNor.Licensing;
using Prirenor.Interfaces.Licensing;

namespace Prirenor.Licensing
{
    /// <summary>
    /// Registers default implementations found in this assembly, limited to this module's
    /// namespace.
    /// </summary>
    public class LicensingModule : IModule
    {
        /// <summary>Configures the specified builder.</summary>
        /// <param name="binder">The binder.</param>
        public void Configure(IBinder binder)
        {
            // Register All Services of this assembly by default implementation
            binder.RegisterDefaultInterfaceImplementations(Assembly.GetAssembly(typeof(LicensingModule)), new[] { typeof(LicensingModule).Namespace });
        }
    }
}
