using System.Runtime.Serialization;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// Identifies one device for the communication service: its type, the connection it is
    /// reached through and, once known, its serial number.
    /// </summary>
    [DataContract]
    public class DeviceIdent
    {
        #region Properties
        /// <summary>
        /// Type of the device.
        /// </summary>
        [DataMember]
        public DevType DevType { get; set; }

        /// <summary>
        /// Connection the device is reached through.
        /// </summary>
        [DataMember]
        public ConnectionIdent ConnIdent { get; set; }

        /// <summary>
        /// Serial number of the device, null while it is not known.
        /// </summary>
        [DataMember]
        public int? SerialNumber { get; set; }

        /// <summary>
        /// Serial number as it is shown, empty while it is not known.
        /// </summary>
        public string SerialNumberInfo
        {
            get { return SerialNumber.HasValue ? SerialNumber.Value.ToString() : string.Empty; }
        }

        /// <summary>
        /// Device type as it is shown.
        /// </summary>
        public string DeviceTypeInfo
        {
            get { return DevType.ToString(); }
        }

        /// <summary>
        /// Connection as it is shown.
        /// </summary>
        public string ConnectionInfo
        {
            get { return ConnIdent == null ? string.Empty : ConnIdent.ToString(); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Empty identification, filled through the properties.
        /// </summary>
        public DeviceIdent() { }

        /// <summary>
        /// Identification of a device of the given type on the given connection.
        /// </summary>
        public DeviceIdent(DevType devType, ConnectionIdent connIdent, int? serialNumber)
        {
            DevType = devType;
            ConnIdent = connIdent;
            SerialNumber = serialNumber;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Type, serial number and connection.
        /// </summary>
        public override string ToString()
        {
            return DeviceTypeInfo + " " + SerialNumberInfo + " (" + ConnectionInfo + ")";
        }
        #endregion
    }
}
