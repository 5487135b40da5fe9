namespace Prirenor.Interfaces.Licensing.Model
{
    /// <summary>
    /// Why a licence does not hold.
    /// </summary>
    public enum LicenseError
    {
        /// <summary>The cluster's master node has no licence key.</summary>
        NoClusterLicenseKey,

        /// <summary>This node's MAC address is not the one defined for it in the cluster.</summary>
        ClusterMacNotDefined,

        /// <summary>The licence could not be read for lack of access.</summary>
        RegistryAccess,

        /// <summary>The subscription has expired.</summary>
        SubscriptionExpired,

        /// <summary>More users are active than the licence allows.</summary>
        UsersExceeded,

        /// <summary>More processes are active than the licence allows.</summary>
        ProcesssesExceeded
    }
}
