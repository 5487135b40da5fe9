using System.Reflection;

namespace Prirenor.Injection.Registration
{
    /// <summary>
    /// Takes the registrations of the modules.
    /// </summary>
    public interface IBinder
    {
        /// <summary>
        /// Binds every class of the assembly that carries DefaultInterfaceImplementationAttribute and
        /// whose namespace is one of the given ones or lies beneath it to each interface it implements.
        /// </summary>
        void RegisterDefaultInterfaceImplementations(Assembly assembly, params string[] namespaces);
    }
}
