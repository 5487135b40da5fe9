using System.Runtime.Serialization;
using Melvitia.CommunicationLibraryCommon.PhysicalLayer;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// Connection to a device on a serial line (RS232, RS485): the port is the interface that the
    /// line's devices share; the device's address on the line completes the connection.
    /// </summary>
    [DataContract]
    public class ConnectionIdentSerial : ConnectionIdent
    {
        #region Properties
        /// <summary>
        /// Name of the serial port, as the service lists them (GetSerialPort).
        /// </summary>
        [DataMember]
        public string ComPort { get; set; }

        /// <summary>
        /// Address of the device on the line.
        /// </summary>
        [DataMember]
        public byte Address { get; set; }

        /// <summary>
        /// Serial.
        /// </summary>
        public override PhysicalLayerEnum PhysicalLayer
        {
            get { return PhysicalLayerEnum.Serial; }
        }

        /// <summary>
        /// The port.
        /// </summary>
        protected override string InterfaceKey
        {
            get { return ComPort; }
        }

        /// <summary>
        /// Port and address.
        /// </summary>
        protected override string ConnectionKey
        {
            get { return ComPort + ":" + Address; }
        }
        #endregion
    }
}
