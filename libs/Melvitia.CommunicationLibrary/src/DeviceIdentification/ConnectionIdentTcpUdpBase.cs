using System.Runtime.Serialization;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// Connection over IP: the device's address and port. The address is the interface; the port
    /// completes the connection.
    /// </summary>
    [DataContract]
    public abstract class ConnectionIdentTcpUdpBase : ConnectionIdent
    {
        #region Properties
        /// <summary>
        /// IP address or host name of the device.
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// Port of the device.
        /// </summary>
        [DataMember]
        public int Port { get; set; }

        /// <summary>
        /// The address.
        /// </summary>
        protected override string InterfaceKey
        {
            get { return Address; }
        }

        /// <summary>
        /// Address and port.
        /// </summary>
        protected override string ConnectionKey
        {
            get { return Address + ":" + Port; }
        }
        #endregion
    }
}
