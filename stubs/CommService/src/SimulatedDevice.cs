// Stand-in for a device behind the communication service: it keeps its memories as bytes and
// answers the service's operations on them. What a device of each family holds comes with that
// family (SimulatedDevice.<Family>.cs); until then a device returns what was last written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.FlashMonitor;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Sonds;
using Melvitia.ConfigurationBuilder.Sonds;
using Melvitia.Types;

namespace Melvitia.CommService.Stub
{
    /// <summary>
    /// A simulated device: its identity and its memories (configuration, records, service
    /// memory), and the answers to the operations on them.
    /// </summary>
    public partial class SimulatedDevice
    {
        #region Constants
        /// <summary>
        /// Size of a service memory page.
        /// </summary>
        public const int ServicePageSize = 256;
        #endregion

        #region Variables
        private byte[] confMemory = new byte[0];
        private byte[] deviceInfo = new byte[0];
        private byte[] records = new byte[0];
        private byte[] measured = new byte[0];
        private readonly Dictionary<uint, byte[]> servicePages = new Dictionary<uint, byte[]>();
        private readonly Dictionary<AreaEnum, byte[]> areas = new Dictionary<AreaEnum, byte[]>();
        private byte nConf;
        private TimeSpan clockOffset;
        private bool isServiceMode;
        private Guid? editTicket;
        #endregion

        #region Properties
        /// <summary>
        /// Type of the device.
        /// </summary>
        public DevType DevType { get; }

        /// <summary>
        /// Connection the device answers at.
        /// </summary>
        public ConnectionIdent ConnIdent { get; }

        /// <summary>
        /// Serial number of the device; a written configuration may change it.
        /// </summary>
        public int SerialNumber { get; private set; }

        /// <summary>
        /// False while the device does not answer.
        /// </summary>
        public bool IsOnline { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A device with empty memories.
        /// </summary>
        public SimulatedDevice(DevType devType, ConnectionIdent connIdent, int serialNumber, bool isOnline)
        {
            DevType = devType;
            ConnIdent = connIdent;
            SerialNumber = serialNumber;
            IsOnline = isOnline;
            switch (devType)
            {
                case DevType.ULogger:
                    InitULogger();
                    InitProbeEeprom();
                    break;
                case DevType.Sigfox:
                    InitSgxSensor();
                    InitProbeEeprom();
                    break;
                case DevType.LoraSensor:
                    InitLoraSensor();
                    break;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads a devices file: one device a line, "type connection serial [offline]", the
        /// connection "tcp:address:port[:MAC]", "serial:port:address" or
        /// "usb:vendor id:product id:USB serial number"; empty lines and lines starting with # are
        /// skipped.
        /// </summary>
        public static List<SimulatedDevice> LoadDevicesFile(string path)
        {
            var devices = new List<SimulatedDevice>();
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()))
            {
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string[] conn = parts.Length < 3 ? new string[0] : parts[1].Split(':');
                ConnectionIdent connIdent = ReadConnection(conn);
                if (connIdent == null)
                {
                    throw new FormatException("Devices file " + path + ": cannot read the line \"" + line + "\".");
                }
                devices.Add(new SimulatedDevice((DevType)Enum.Parse(typeof(DevType), parts[0]), connIdent,
                    int.Parse(parts[2]), !(parts.Length > 3 && parts[3] == "offline")));
            }
            return devices;
        }

        /// <summary>
        /// The connection of a devices file's line split at its colons; null for one it cannot
        /// read.
        /// </summary>
        private static ConnectionIdent ReadConnection(string[] conn)
        {
            if (conn.Length >= 3 && conn[0] == "tcp")
            {
                return new ConnectionIdentTCPIP { Address = conn[1], Port = int.Parse(conn[2]), MACAddress = conn.Length > 3 ? conn[3] : null };
            }
            if (conn.Length == 3 && conn[0] == "serial")
            {
                return new ConnectionIdentSerial { ComPort = conn[1], Address = byte.Parse(conn[2]) };
            }
            if (conn.Length == 4 && conn[0] == "usb")
            {
                return new ConnectionIdentUSB { VendorID = conn[1], ProductID = conn[2], SerialNumber = conn[3] };
            }
            return null;
        }

        /// <summary>
        /// Runs the operation under ticket on the device's memories and returns its response data,
        /// null for an operation that returns none. Throws NotSupportedException for an operation
        /// the device does not answer.
        /// </summary>
        public OpResponseData Execute(OpType opType, OpRequestData requestData, Guid ticket = default(Guid))
        {
            lock (this)
            {
                if ((DevType == DevType.ULogger && ExecuteULogger(opType, requestData, ticket, out OpResponseData response))
                    || ExecuteMultilogger(opType, requestData, ticket, out response)
                    || ExecuteRSLogger(opType, requestData, out response)
                    || ExecuteCommeter(opType, requestData, out response))
                {
                    return response;
                }
                switch (opType)
                {
                    case OpType.Ping:
                        return Ping();
                    case OpType.ChangeOfState:
                        return null;
                    case OpType.ReadConfiguration:
                        return ReadConfiguration(requestData);
                    case OpType.WriteConfiguration:
                        WriteConfiguration(requestData);
                        return null;
                    case OpType.StartEditingConfiguration:
                        return null;
                    case OpType.EraseDataMemory:
                        records = new byte[0];
                        return null;
                    case OpType.Display:
                    case OpType.LoraLogger_Display:
                    case OpType.ReadRaw:
                        return ReadMeasured(opType);
                    case OpType.ServiceRead:
                    case OpType.Flashmonitor_ServiceRead:
                        return ServiceRead(opType, requestData);
                    case OpType.ServiceWrite:
                    case OpType.Flashmonitor_ServiceWrite:
                        if (!(requestData is ServiceWriteRequestData writeRequest))
                        {
                            throw Unsupported(opType);
                        }
                        WriteService(writeRequest.Address, writeRequest.Data);
                        return null;
                    case OpType.EnterService:
                        EnterSgxSensorMode(requestData as SgxSensorEnterServiceModeRequestData);
                        return null;
                    case OpType.LoraSensor_EnterToServiceMode:
                        EnterLoraSensorMode(requestData as LoraSensorEnterServiceModeRequestData);
                        return null;
                    case OpType.LoraSensor_HardwareReset:
                        isServiceMode = false;
                        return null;
                    case OpType.FlashMonitor_UpgradeFirmware:
                        // The device takes a firmware image and restarts out of its service mode.
                        byte[] firmware = ((FlashMonitorUpgradeFWRequestData)requestData).Data;
                        if (firmware == null || firmware.Length == 0)
                        {
                            throw new InvalidOperationException("The firmware image is empty.");
                        }
                        isServiceMode = false;
                        if (DevType == DevType.ULogger)
                        {
                            AppendULoggerLog(true, "Firmware upgraded");
                        }
                        return null;
                    case OpType.ClearCounterAndMinMaxValues:
                    case OpType.ClearCounterMinMaxAndAlarmIndications:
                    case OpType.DeactivateAlarms:
                        return null;
                    default:
                        throw Unsupported(opType);
                }
            }
        }

        private OpResponseData Ping()
        {
            switch (DevType)
            {
                case DevType.ULogger:
                    return new ULoggerPingResponseData { SerialNumber = SerialNumber };
                case DevType.Multilogger:
                    return new MultiloggerPingResponseData { SerialNumber = SerialNumber, FW = Copy(deviceInfo) };
                case DevType.LoraSensor:
                    return new LoraSensorPingResponseData
                    {
                        SerialNumber = SerialNumber,
                        Scom = (byte)(isServiceMode ? 0x20 : 0),
                        FW = new[] { InfoByte(0), InfoByte(1) },
                        HwId = InfoByte(2),
                        SwApi = InfoByte(3),
                        CustId = 0xFF
                    };
                case DevType.Sigfox:
                    return new SgxSensorPingResponseData { SerialNumber = SerialNumber, IsServiceMode = isServiceMode, CustId = 0xFF };
                default:
                    throw Unsupported(OpType.Ping);
            }
        }

        private byte InfoByte(int index)
        {
            return index < deviceInfo.Length ? deviceInfo[index] : (byte)0;
        }

        private OpResponseData ReadConfiguration(OpRequestData requestData)
        {
            if (requestData is XPortReadConfRequestData xPortRequest)
            {
                byte[] area;
                return new XPortReadConfResponseData { Data = areas.TryGetValue(xPortRequest.Area, out area) ? Copy(area) : new byte[0] };
            }
            switch (DevType)
            {
                case DevType.LoraSensor:
                    return new LoraSensorReadConfResponseData { ConfData = Copy(confMemory), NConf = nConf };
                case DevType.Sigfox:
                    return new SgxSensorReadConfResponseData { ConfData = Copy(confMemory), DeviceInfoData = Copy(deviceInfo) };
                default:
                    throw Unsupported(OpType.ReadConfiguration);
            }
        }

        private void WriteConfiguration(OpRequestData requestData)
        {
            switch (requestData)
            {
                case XPortWriteConfRequestData xPortRequest:
                    areas[xPortRequest.Area] = Copy(xPortRequest.Data);
                    return;
                case LoraSensorWriteConfRequestData loraSensorRequest:
                    StoreConfiguration(loraSensorRequest.ConfData, false);
                    return;
                case SgxSensorWriteConfRequestData sgxSensorRequest:
                    StoreConfiguration(sgxSensorRequest.ConfData, false);
                    return;
                default:
                    throw Unsupported(OpType.WriteConfiguration);
            }
        }

        private void StoreConfiguration(byte[] confData, bool deleteRecords)
        {
            confMemory = Copy(confData);
            nConf++;
            if (deleteRecords)
            {
                records = new byte[0];
            }
        }

        private OpResponseData ReadMeasured(OpType opType)
        {
            switch (DevType)
            {
                case DevType.LoraSensor when opType == OpType.LoraLogger_Display:
                    return new LoraSensorReadCurrentMeasuredDataResponseData { Data = ReadLoraSensorMeasured(), NConf = nConf };
                case DevType.Sigfox when opType == OpType.ReadRaw:
                    return new SgxSensorReadRawDataResponseData { Data = ReadSgxSensorRaw() };
                default:
                    throw Unsupported(opType);
            }
        }

        private OpResponseData ServiceRead(OpType opType, OpRequestData requestData)
        {
            switch (requestData)
            {
                case ULoggerServiceReadRequestData uLoggerRequest:
                    return new ULoggerServiceReadResponseData { Data = ReadService(uLoggerRequest.Address, uLoggerRequest.NumPages) };
                case LoraSensorServiceReadRequestData loraSensorRequest:
                    return new LoraSensorServiceReadResponseData { Data = ReadService(loraSensorRequest.Address, 1) };
                case SgxSensorServiceReadRequestData sgxSensorRequest:
                    return new SgxSensorServiceReadResponseData { Data = ReadService(sgxSensorRequest.Address, 1) };
                default:
                    throw Unsupported(opType);
            }
        }

        /// <summary>
        /// Reads pages of service memory from address on; bytes never written read 0xFF, as
        /// erased flash does.
        /// </summary>
        private byte[] ReadService(uint address, int pages)
        {
            byte[] data = new byte[pages * ServicePageSize];
            for (int i = 0; i < data.Length; i++)
            {
                uint at = address + (uint)i;
                byte[] page;
                data[i] = servicePages.TryGetValue(at / ServicePageSize, out page) ? page[at % ServicePageSize] : (byte)0xFF;
            }
            return data;
        }

        private void WriteService(uint address, byte[] data)
        {
            for (int i = 0; i < (data ?? new byte[0]).Length; i++)
            {
                uint at = address + (uint)i;
                byte[] page;
                if (!servicePages.TryGetValue(at / ServicePageSize, out page))
                {
                    page = Enumerable.Repeat((byte)0xFF, ServicePageSize).ToArray();
                    servicePages[at / ServicePageSize] = page;
                }
                page[at % ServicePageSize] = data[i];
            }
        }

        private void EnterLoraSensorMode(LoraSensorEnterServiceModeRequestData request)
        {
            if (request != null && request.Mode == LoraSensorEnterServiceModeEnum.LoraSensorSwitchOff)
            {
                IsOnline = false;
            }
            else
            {
                isServiceMode = true;
            }
        }

        /// <summary>
        /// The digital probe's EEPROM in the service memory with the calibration of a new probe.
        /// </summary>
        private void InitProbeEeprom()
        {
            byte[] block = null;
            new DigiSondConfigurationBuilder().EncodeCalib(new DigiSondConfiguration(), ref block, 0);
            WriteService(0x8C000000 + DigiSondConfigurationBuilder.CalibOffset, block);
        }

        private void EnterSgxSensorMode(SgxSensorEnterServiceModeRequestData request)
        {
            SgxSensorEnterServiceModeEnum mode = request == null ? SgxSensorEnterServiceModeEnum.Service : request.Mode;
            IsOnline = mode != SgxSensorEnterServiceModeEnum.SwitchOff;
            isServiceMode = mode == SgxSensorEnterServiceModeEnum.Service;
        }

        /// <summary>
        /// The device's serial number as its configuration holds it.
        /// </summary>
        private SerialNumberType ConfSerialNumber()
        {
            byte[] bcd = new byte[4];
            ConfigurationMemory.SetSerialNumber(bcd, 0, SerialNumber);
            return ConfigurationMemory.GetSerialNumber(bcd, 0);
        }

        /// <summary>
        /// Ends the session of editing the configuration from the PC that the operation ticket
        /// opened, if it is still open (the operation was cancelled).
        /// </summary>
        public void EndEditing(Guid ticket)
        {
            lock (this)
            {
                if (editTicket == ticket)
                {
                    editTicket = null;
                }
            }
        }

        private NotSupportedException Unsupported(OpType opType)
        {
            return new NotSupportedException("The " + DevType + " " + SerialNumber + " does not answer the operation " + opType + ".");
        }

        private static byte[] Copy(byte[] data)
        {
            return data == null ? new byte[0] : (byte[])data.Clone();
        }
        #endregion
    }
}
