/*
 * Supplies the caller-side helpers that the licensing library resolves through its injector.
 * Configure registers every default interface implementation found in the PrireNor.Commons
 * namespace of the common utilities assembly and in this test assembly's own namespace. That
 * brings in the three helper classes below as singletons. Because CallerUsers is a singleton, a
 * test can set ActiveUsers on the resolved instance and the licensing runtime sees the same count.
 */
using PrireNor.Commons;
using Prirenor.Injection.Attributes;
using Prirenor.Injection.Registration;
using Prirenor.Interfaces.Licensing;

namespace MelvitiaTurtle.Tests.PrireNor
{
    /// <summary>
    /// What the library's caller registers beside LicensingModule: the common utilities and its own
    /// user, process and cluster helpers.
    /// </summary>
    public class CallerModule : IModule
    {
        public void Configure(IBinder binder)
        {
            binder.RegisterDefaultInterfaceImplementations(typeof(ICommonUtilities).Assembly, "PrireNor.Commons");
            binder.RegisterDefaultInterfaceImplementations(typeof(CallerModule).Assembly, typeof(CallerModule).Namespace);
        }
    }

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    public class CallerUsers : IUserLicensingHelper
    {
        public int ActiveUsers { get; set; }

        public int GetActiveUsers()
        {
            return ActiveUsers;
        }
    }

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    public class CallerProcesses : IProcessLicensingHelper
    {
        public int GetActiveProcesses()
        {
            return 0;
        }
    }

    /// <summary>
    /// A computer that is no node of a cluster.
    /// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    public class NoCluster : IClusterLicensingHelper
    {
        public bool IsFarmNodesDefined()
        {
            return false;
        }

        public string GetMasterNodeLicensekey()
        {
            return string.Empty;
        }

        public string GetNodeMAC(string node)
        {
            return string.Empty;
        }

        public bool IsEncrypted(string macAddress)
        {
            return false;
        }

        public bool AreMACDifferents(string storedMacAddress, string macAddress)
        {
            // Plain string inequality, so the comparison is ordinal and case-sensitive.
            return storedMacAddress != macAddress;
        }
    }
}
