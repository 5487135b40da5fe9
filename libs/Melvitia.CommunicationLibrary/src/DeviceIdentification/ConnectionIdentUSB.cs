using System.Runtime.Serialization;
using Melvitia.CommunicationLibraryCommon.PhysicalLayer;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// Connection to a device plugged in by USB, named by its USB identity: each device is an
    /// interface of its own.
    /// </summary>
    [DataContract]
    public class ConnectionIdentUSB : ConnectionIdent
    {
        #region Properties
        /// <summary>
        /// USB vendor id of the device.
        /// </summary>
        [DataMember]
        public string VendorID { get; set; }

        /// <summary>
        /// USB product id of the device.
        /// </summary>
        [DataMember]
        public string ProductID { get; set; }

        /// <summary>
        /// USB serial number (text) of the device.
        /// </summary>
        [DataMember]
        public string SerialNumber { get; set; }

        /// <summary>
        /// USB.
        /// </summary>
        public override PhysicalLayerEnum PhysicalLayer
        {
            get { return PhysicalLayerEnum.USB; }
        }

        /// <summary>
        /// Vendor id, product id and serial number.
        /// </summary>
        protected override string InterfaceKey
        {
            get { return VendorID + ":" + ProductID + ":" + SerialNumber; }
        }

        /// <summary>
        /// As the interface.
        /// </summary>
        protected override string ConnectionKey
        {
            get { return InterfaceKey; }
        }
        #endregion
    }
}
