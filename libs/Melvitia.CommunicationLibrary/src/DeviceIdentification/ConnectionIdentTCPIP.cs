using System.Runtime.Serialization;
using Melvitia.CommunicationLibraryCommon.PhysicalLayer;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// TCP connection to a device on the network, with the MAC address of its network adapter.
    /// </summary>
    [DataContract]
    public class ConnectionIdentTCPIP : ConnectionIdentTcpUdpBase
    {
        #region Properties
        /// <summary>
        /// MAC address of the device's network adapter.
        /// </summary>
        [DataMember]
        public string MACAddress { get; set; }

        /// <summary>
        /// TCP.
        /// </summary>
        public override PhysicalLayerEnum PhysicalLayer
        {
            get { return PhysicalLayerEnum.TCP; }
        }
        #endregion
    }
}
