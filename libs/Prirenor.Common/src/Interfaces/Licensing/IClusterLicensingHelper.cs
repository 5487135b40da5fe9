namespace Prirenor.Interfaces.Licensing
{
    /// <summary>
    /// Reads the cluster's nodes and the master node's licence key; the library's caller hands it in.
    /// </summary>
    public interface IClusterLicensingHelper
    {
        /// <summary>
        /// Whether the cluster's nodes are defined.
        /// </summary>
        bool IsFarmNodesDefined();

        /// <summary>
        /// The licence key of the master node.
        /// </summary>
        string GetMasterNodeLicensekey();

        /// <summary>
        /// The MAC address defined for a node, found by its name or IP address; empty when none.
        /// </summary>
        string GetNodeMAC(string node);

        /// <summary>
        /// Whether a stored MAC address is encrypted.
        /// </summary>
        bool IsEncrypted(string macAddress);

        /// <summary>
        /// Whether a stored MAC address is not the given one.
        /// </summary>
        bool AreMACDifferents(string storedMacAddress, string macAddress);
    }
}
