using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Xml.Serialization;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.Models.ProgramSettings
{
    /// <summary>
    /// The serializable points of the user's lists: the saved connections, displays and files.
    /// Each list holds base-typed points, so the base names its subclasses by XmlInclude.
    /// </summary>
    public static partial class ListSettingsModel
    {
        /// <summary>
        /// The saved connections to devices, and groups of them.
        /// </summary>
        public static class DevicePointSettingsModel
        {
            [XmlInclude(typeof(USBConnectionPoint))]
            [XmlInclude(typeof(SerialConnectionPoint))]
            [XmlInclude(typeof(EthernetConnectionPoint))]
            [XmlInclude(typeof(GroupConnectionPoint))]
            [Serializable]
            public abstract class ConnectionPoint
            {
                /// <summary>
                /// Set by each subclass, so it is not stored.
                /// </summary>
                [XmlIgnore]
                public ConnectionPointType PointType { get; protected set; }
                /// <summary>
                /// Connection or group description.
                /// </summary>
                public string DeviceDesc { get; set; }
                public string ConnectionID { get; set; } = "";
                public int? DeviceSerialNumber { get; set; }
                /// <summary>
                /// Type of the device, so that the tree makes its family's view model again.
                /// </summary>
                public DevType DeviceType { get; set; }

                /// <summary>
                /// The connection of the point's device; null for a group.
                /// </summary>
                public virtual ConnectionIdent ToConnIdent()
                {
                    return null;
                }

                /// <summary>
                /// The point of a device's connection, its device still to fill in; null for a
                /// connection that has no point.
                /// </summary>
                public static ConnectionPoint FromConnIdent(ConnectionIdent connIdent)
                {
                    switch (connIdent)
                    {
                        case ConnectionIdentTcpUdpBase tcp:
                            return new EthernetConnectionPoint { Address = tcp.Address, Port = tcp.Port };
                        case ConnectionIdentSerial serial:
                            return new SerialConnectionPoint { ComPort = serial.ComPort, Address = serial.Address };
                        case ConnectionIdentUSB usb:
                            return new USBConnectionPoint { VendorID = usb.VendorID, ProductID = usb.ProductID, SerialNumber = usb.SerialNumber };
                        default:
                            return null;
                    }
                }
            }

            [Serializable]
            public class USBConnectionPoint : ConnectionPoint
            {
                public string VendorID { get; set; } = "";
                public string ProductID { get; set; } = "";
                public string SerialNumber { get; set; } = "";
                public uint Baudrate { get; set; }
                public int WriteTimeout { get; set; } = 100;
                public int ReadTimeout { get; set; } = 100;

                public USBConnectionPoint()
                {
                    PointType = ConnectionPointType.usbFTDI;
                }

                public override ConnectionIdent ToConnIdent()
                {
                    return new ConnectionIdentUSB { VendorID = VendorID, ProductID = ProductID, SerialNumber = SerialNumber };
                }
            }

            /// <summary>
            /// Defaults: 115200 baud, 8 data bits, no parity, one stop bit, address 1.
            /// </summary>
            [Serializable]
            public class SerialConnectionPoint : ConnectionPoint
            {
                public string ComPort { get; set; } = "";
                public int Baudrate { get; set; } = 115200;
                public bool IsRS232 { get; set; } = true;
                public byte Address { get; set; } = 1;
                public int DataBits { get; set; } = 8;
                public StopBits StopBits { get; set; } = StopBits.One;
                public Parity Parity { get; set; } = Parity.None;
                public int WriteTimeout { get; set; } = 100;
                public int ReadTimeout { get; set; } = 100;

                public SerialConnectionPoint()
                {
                    PointType = ConnectionPointType.serial;
                }

                public override ConnectionIdent ToConnIdent()
                {
                    return new ConnectionIdentSerial { ComPort = ComPort, Address = Address };
                }
            }

            [Serializable]
            public class EthernetConnectionPoint : ConnectionPoint
            {
                public string Address { get; set; } = "0.0.0.0";
                public int Port { get; set; } = 10001;
                public int WriteTimeout { get; set; } = 500;
                public int ReadTimeout { get; set; } = 500;

                public EthernetConnectionPoint()
                {
                    PointType = ConnectionPointType.ethernet;
                }

                public override ConnectionIdent ToConnIdent()
                {
                    return new ConnectionIdentTCPIP { Address = Address, Port = Port };
                }
            }

            /// <summary>
            /// Groups can hold groups.
            /// </summary>
            [Serializable]
            public class GroupConnectionPoint : ConnectionPoint
            {
                public string Name { get; set; } = "";
                public List<ConnectionPoint> Connections { get; set; } = new List<ConnectionPoint>();

                public GroupConnectionPoint()
                {
                    PointType = ConnectionPointType.group;
                }
            }
        }

        /// <summary>
        /// The saved displays (one device's or a custom one of several devices), and groups of them.
        /// </summary>
        public static partial class DisplayPointModel
        {
            [XmlInclude(typeof(DisplaySettingsPoint))]
            [XmlInclude(typeof(GroupDisplayPoint))]
            [Serializable]
            public abstract class DisplayPoint
            {
            }

            [Serializable]
            public partial class DisplaySettingsPoint : DisplayPoint
            {
                public List<DeviceDisplayPoint> DeviceDisplayPoint { get; set; } = new List<DeviceDisplayPoint>();
                public string Name { get; set; }
                public bool IsCustom { get; set; }
                public int GraphRange { get; set; }
            }

            /// <summary>
            /// One device of a display, found again by its serial number.
            /// </summary>
            [Serializable]
            public class DeviceDisplayPoint
            {
                public int DeviceSerialNumber { get; set; }
                public DevType DeviceType { get; set; }
                public string DeviceDescription { get; set; }
                public List<byte> ChannelNumberList { get; set; } = new List<byte>();
                public List<byte> ChannelsIsVisibleGraph { get; set; } = new List<byte>();
                public List<byte> InputsAsDashBoard { get; set; } = new List<byte>();
                public ushort RefreshInterval { get; set; } = 5;
            }

            [Serializable]
            public class GroupDisplayPoint : DisplayPoint
            {
                public string Name { get; set; } = string.Empty;
                public List<DisplayPoint> Displays { get; set; } = new List<DisplayPoint>();
            }
        }

        /// <summary>
        /// The files open in the program, and groups of them under a device.
        /// </summary>
        public static class FilePointModel
        {
            [XmlInclude(typeof(CommonFilePoint))]
            [XmlInclude(typeof(GroupFilePoint))]
            [Serializable]
            public abstract class FilePoint
            {
            }

            [Serializable]
            public class CommonFilePoint : FilePoint
            {
                public string FilePath { get; set; }
                public bool HasForeignTab { get; set; }
            }

            [Serializable]
            public class GroupFilePoint : FilePoint
            {
                public string DeviceDescription { get; set; }
                /// <summary>
                /// The serial number of the device this group belongs to.
                /// </summary>
                public int AssociateDeviceSerialNumber { get; set; }
                public List<FilePoint> Files { get; set; } = new List<FilePoint>();
            }
        }
    }
}
