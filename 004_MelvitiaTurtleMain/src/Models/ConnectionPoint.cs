/*
 * Models the device connections as an abstract ConnectionPoint with serial, Ethernet, USB and
 * group subclasses. Each subclass sets its own defaults and its PointType in its constructor.
 * ConnectionOptions keeps the top-level list, and a group nests further points in its own list.
 * The XmlInclude attributes let XmlSerializer write and read the subclasses through the base-typed
 * lists.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models
{
    [XmlInclude(typeof(SerialConnectionPoint))]
    [XmlInclude(typeof(EthernetConnectionPoint))]
    [XmlInclude(typeof(GroupConnectionPoint))]
    [XmlInclude(typeof(USBConnectionPoint))]
    [Serializable]
    public abstract class ConnectionPoint
    {
        #region Propertis

        /// <summary>
        /// Not serialized. After deserialization it holds whatever the subclass constructor set,
        /// because the serializer creates each point through its parameterless constructor.
        /// </summary>
        [XmlIgnore]
        public ConnectionPointType PointType { get; protected set; }

        /// <summary>
        /// Connection or Group description.
        /// </summary>
        public string DeviceDesc { get; set; }

        public string ConnectionID { get; set; }

        /// <summary>
        /// Nullable, so a point without a known serial number stays null rather than 0.
        /// </summary>
        public int? DeviceSerialNumber { get; set; }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Starts ConnectionID as an empty string; DeviceDesc and DeviceSerialNumber stay null.
        /// </summary>
        public ConnectionPoint()
        {
            ConnectionID = "";
        }

        #endregion //Constructors
    }

    [Serializable]
    public class USBConnectionPoint : ConnectionPoint
    {
        #region Properties

        public string VendorID { get; set; }
        public string ProductID { get; set; }
        public string SerialNumber { get; set; }

        /// <summary>
        /// Not set in the constructor, so it starts at 0.
        /// </summary>
        public UInt32 Baudrate { get; set; }
        public int WriteTimeout { get; set; }
        public int ReadTimeout { get; set; }

        #endregion //Properties

        #region Constructors

        public USBConnectionPoint()
        {
            VendorID = "";
            ProductID = "";
            SerialNumber = "";
            WriteTimeout = 100;
            ReadTimeout = 100;

            PointType = ConnectionPointType.usb;
        }

        #endregion //Constructors
    }

    [Serializable]
    public class SerialConnectionPoint : ConnectionPoint
    {
        #region Properties

        public string ComPort { get; set; }
        public int Baudrate { get; set; }
        public bool IsRS232 { get; set; }
        public byte Address { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Parity Parity { get; set; }
        public int WriteTimeout { get; set; }
        public int ReadTimeout { get; set; }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Defaults to 115200 baud, 8 data bits, one stop bit, no parity, RS232 and address 1, with
        /// timeouts of 100.
        /// </summary>
        public SerialConnectionPoint()
        {
            ComPort = "";
            Baudrate = 115200;
            IsRS232 = true;
            Address = 1;
            DataBits = 8;
            StopBits = StopBits.One;
            Parity = Parity.None;
            WriteTimeout = 100;
            ReadTimeout = 100;

            PointType = ConnectionPointType.serial;
        }

        #endregion //Constructors
    }

    [Serializable]
    public class EthernetConnectionPoint : ConnectionPoint
    {
        #region Properties

        public string Address { get; set; }
        public int Port { get; set; }
        public int WriteTimeout { get; set; }
        public int ReadTimeout { get; set; }

        #endregion //Properties

        #region Constructors

        public EthernetConnectionPoint()
        {
            Address = "0.0.0.0";
            Port = 10001;
            WriteTimeout = 500;
            ReadTimeout = 500;

            PointType = ConnectionPointType.ethernet;
        }

        #endregion //Constructors
    }

    [Serializable]
    public class GroupConnectionPoint : ConnectionPoint
    {
        #region Properties

        public string Name { get; set; }
        /// <summary>
        /// Holds nested points of any subclass, so a group can contain further groups.
        /// </summary>
        public List<ConnectionPoint> Connections { get; set; }

        #endregion //Properties

        #region Constructors

        public GroupConnectionPoint()
        {
            Name = "";
            Connections = new List<ConnectionPoint>();
            PointType = ConnectionPointType.group;
        }

        #endregion //Constructors
    }

    [Serializable]
    public class ConnectionOptions
    {
        #region Properties

        public List<ConnectionPoint> Connections { get; set; }

        #endregion //Properties

        #region Constructors

        public ConnectionOptions()
        {
            // Starts empty so callers can add points without a null check.
            Connections = new List<ConnectionPoint>();
        }

        #endregion //Constructors
    }
}
