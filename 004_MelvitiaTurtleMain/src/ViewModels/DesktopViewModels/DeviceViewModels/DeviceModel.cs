/*
 * Bindable models for a device and for the serial link that reaches it, raising property-change
 * notifications through ModelBase so bound views refresh. DeviceModel wraps a DeviceIdent that is
 * fixed at construction, plus an editable description, serial number and Ethernet flag.
 * SerialPortConnectionModel starts from a default line setup and the first serial port reported by
 * the communication service, and offers a list of baud rates to choose from. RS232 and RS485 read
 * one stored flag, so only RS232 has a field.
 */
using System;
using System.Windows;
using System.IO.Ports;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Exceptions;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    public class DeviceModel : ModelBase
    {
        private string description;
        public string Description
        {
            get { return description; }
            // Notifies on every assignment, even when the value is unchanged, unlike the setters
            // of SerialPortConnectionModel.
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }
        /// <summary>
        /// Null is allowed, so consumers must handle a device with no serial number value.
        /// </summary>
        private int? deviceSN;
        public int? DeviceSN
        {
            get { return deviceSN; }
            set
            {
                deviceSN = value;
                OnPropertyChanged("DeviceSN");
            }
        }
        private bool ethernetEnabled;
        public bool EthernetEnabled
        {
            get { return ethernetEnabled; }
            set
            {
                ethernetEnabled = value;
                OnPropertyChanged("EthernetEnabled");
            }
        }
        public DeviceIdent DeviceIdent { get; private set; }

        public DeviceModel(DeviceIdent deviceIdent)
        {
            DeviceIdent = deviceIdent;
        }
    }


    public class SerialPortConnectionModel : ModelBase
    {
        private string com;
        private int baudrate;
        private bool rs232;
        private byte address;
        private int databits;
        private StopBits stopBits;
        private Parity parity;

        public SerialPortConnectionModel()
        {
            // Asks the communication service for its serial ports and preselects the first one.
            // Any failure, including an empty list where index 0 throws, is logged and leaves com
            // null, so the model is still built but Com reads null.
            try
            {
                Melvitia.CommService.Common.CommServiceClient client = new Melvitia.CommService.Common.CommServiceClient();
                client.Open();
                com = client.GetSerialPort()[0];
                client.Close();
            }
            catch (Exception ex)
            {
                ExcExplorer explorer = new ExcExplorer(ex);
                FileLog.Instance.Append(Melvitia.ServiceUtils.LogTypeEnum.Error, StrLocal.FixMainLoggingErrorInGettingCOMPorts + explorer.FullDebug);
            }

            // These defaults apply whether or not the port lookup succeeded: 115200 baud, RS232
            // mode, address 1, 8 data bits, one stop bit, no parity.
            baudrate = 115200;
            rs232 = true;
            address = 1;
            databits = 8;
            stopBits = StopBits.One;
            parity = Parity.None;
        }

        public int[] Baudrates
        {
            get
            {
                // Builds a new array on each read, so a caller changing its copy does not affect
                // later reads.
                int[] baudrateList = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400, 460800 };

                return baudrateList;
            }
        }

        public string Com
        {
            get { return com; }
            set
            {
                if (com != value)
                {
                    com = value;
                    OnPropertyChanged("Com");
                }
            }
        }

        public int Baudrate
        {
            get { return baudrate; }
            set
            {
                if (baudrate != value)
                {
                    baudrate = value;
                    OnPropertyChanged("Baudrate");
                }
            }
        }

        public bool RS232
        {
            get { return rs232; }
            set
            {
                // Setters notify only on a real change. Changing RS232 also notifies RS485,
                // because RS485 is derived from the same field; setting RS232 to false makes RS485
                // read true.
                if (rs232 != value)
                {
                    rs232 = value;
                    OnPropertyChanged("RS232");
                    OnPropertyChanged("RS485");
                }
            }
        }
        public bool RS485
        {
            get { return !rs232; }
        }

        public byte Address
        {
            get { return address; }

            set
            {
                if (address != value)
                {
                    address = value;
                    OnPropertyChanged("Address");
                }

            }
        }
        public int Databits
        {
            get { return databits; }
            set
            {
                if (databits != value)
                {
                    databits = value;
                    OnPropertyChanged("Databits");
                }
            }
        }
        public StopBits StopBits
        {
            get { return stopBits; }
            set
            {
                if (stopBits != value)
                {
                    stopBits = value;
                    OnPropertyChanged("StopBits");
                }
            }
        }
        public Parity Parity
        {
            get { return parity; }
            set
            {
                if (parity != value)
                {
                    parity = value;
                    OnPropertyChanged("Parity");
                }
            }
        }

        public override string ToString()
        {
            // Appends port, address and baud rate to the base text, giving for example "...
            // comPort COM3, address 1, baudrate 115200".
            return string.Format("{0} comPort {1}, address {2}, baudrate {3}", base.ToString(), Com, Address, Baudrate);
        }
    }
}
