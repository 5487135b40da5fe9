using System.Runtime.Serialization;
using Melvitia.CommunicationLibraryCommon.PhysicalLayer;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// Connection a device is reached through. Two idents are equal when they name the same
    /// connection, so devices entered at one connection group together.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ConnectionIdentTCPIP))]
    [KnownType(typeof(ConnectionIdentSerial))]
    [KnownType(typeof(ConnectionIdentUSB))]
    [KnownType(typeof(MyEndpoint))]
    public abstract class ConnectionIdent
    {
        #region Properties
        /// <summary>
        /// Physical layer of the connection.
        /// </summary>
        public abstract PhysicalLayerEnum PhysicalLayer { get; }

        /// <summary>
        /// Text that tells the interface apart from others of the same physical layer.
        /// </summary>
        protected abstract string InterfaceKey { get; }

        /// <summary>
        /// Text that tells the whole connection apart, the interface included.
        /// </summary>
        protected abstract string ConnectionKey { get; }
        #endregion

        #region Methods
        /// <summary>
        /// True when other names the same interface (the same line the devices share).
        /// </summary>
        public bool EqualsIntf(ConnectionIdent other)
        {
            return other != null && other.PhysicalLayer == PhysicalLayer && other.InterfaceKey == InterfaceKey;
        }

        /// <summary>
        /// True when other names the same connection, down to its last setting.
        /// </summary>
        public bool EqualsConn(ConnectionIdent other)
        {
            return EqualsIntf(other) && other.ConnectionKey == ConnectionKey;
        }

        /// <summary>
        /// Equal when both name the same connection.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualsConn(obj as ConnectionIdent);
        }

        /// <summary>
        /// Hash of the physical layer and the connection.
        /// </summary>
        public override int GetHashCode()
        {
            return PhysicalLayer.GetHashCode() ^ (ConnectionKey ?? string.Empty).GetHashCode();
        }

        /// <summary>
        /// The connection as text.
        /// </summary>
        public override string ToString()
        {
            return PhysicalLayer + ":" + ConnectionKey;
        }
        #endregion
    }
}
