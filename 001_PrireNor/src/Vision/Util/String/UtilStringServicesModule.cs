/*
 * Passes this assembly and the Vision.Util.String namespace, which holds FileUtil and StringUtil,
 * to the binder's default-implementation registration.
 */
using Prirenor.Injection.Registration;
using System.Reflection;

namespace Vision.Util.String
{
    public class UtilStringServicesModule : IModule
    {
        public void Configure(IBinder binder)
        {
            binder.RegisterDefaultInterfaceImplementations(
                Assembly.GetAssembly(typeof(UtilStringServicesModule)),
                typeof(UtilStringServicesModule).Namespace
            );
        }
    }
}
