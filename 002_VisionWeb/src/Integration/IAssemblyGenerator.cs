using System.Reflection;

namespace Vision.Web.Integration
{
    /// <summary>
    /// Compiles a proxy class into an assembly.
    /// </summary>
    internal interface IAssemblyGenerator
    {
        /// <summary>
        /// Compiles csPath\assemblyName.cs into csPath\assemblyName.dll and loads it.
        /// </summary>
        Assembly Generate(string csPath, string assemblyName);
    }
}
