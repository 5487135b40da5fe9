/*
 * Hands this assembly to the binder when the module is configured, limited to the module's own
 * namespace.
 */
using Prirenor.Injection.Registration;

namespace Vision.Web
{
    public class ProxyGeneratorModule : IModule
    {
        public void Configure(IBinder binder)
        {
            // The namespace list is read from the module type itself, so moving or renaming the
            // namespace changes what gets registered.
            binder.RegisterDefaultInterfaceImplementations(typeof(ProxyGeneratorModule).Assembly, new[]
                                                                               {
                                                                                   typeof(ProxyGeneratorModule).Namespace
                                                                               });
        }
    }
}
