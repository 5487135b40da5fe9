// Stand-in for a ULogger behind the communication service (a data logger of up to eight channels
// with a display, a keypad and a GSM modem): it keeps the ULogger's memories as bytes, measures,
// records and keeps its logs as time goes on, and answers the service's operations on them.
//
// Configuration memories, by the sections of ULoggerProtocol.MemSectionsEnum:
//   Cfg                  the memory of ConfigurationBuilderULogger (ConfLength bytes: the e-mail area
//                        at 0, the configuration from 0x200), at the start encoded from a default
//                        configuration with the serial number of devices.txt
//   ConfigurationBackup  the factory backup, at the start the same; read in the device's 256-byte
//                        sections: the e-mail area at 0, the configuration from 0x200 on at 4608
//                        (7680 bytes)
//   Sect256              all the 256-byte sections: the configuration at 0 (as Cfg), the factory
//                        backup's configuration from 0x200 on at 4608, its e-mail area at 8192
//                        (8704 bytes)
//   DEVINFO              the device information (512 bytes): firmware major [0] and minor [1],
//                        SW API [9], HW id [237], the rest 0
//   A read returns as ConfData the factory backup with ConfigurationBackup, else the sections with
//   Sect256, else the configuration, and the device information with DEVINFO or ReadDeviceInfoData.
//   A write takes ConfData in the builder's layout (its first ConfLength bytes): into the factory
//   backup with ConfigurationBackup, into the configuration without a mask or with Cfg, Sect256 or a
//   section above; DEVINFO is never written. A written configuration takes the next number (NConf)
//   and the device measures and records with it from then on.
// Editing session: StartEditingConfiguration opens it under its ticket (a newer one replaces it); the
//   write that names it as its AncestorTicket ends it, so does cancelling that ticket or a reset. A
//   write that names another ticket, or none while a session is open, fails.
// Measuring: each channel's value swings about its quantity's mean with a ten-minute period; one
//   measurement a second feeds each channel's minimum, maximum, counter (a count each time the value
//   rises through its mean) and alarm (outside AlarmLow..AlarmHigh where AlarmEnabled); an alarm sets
//   the alarm memory; muting holds until no channel is in alarm.
// Measured data (Display), ULoggerReadCurrentMeasuredDataResponseData.Data:
//   0-3          device time, seconds since 2000-01-01 (Int32)
//   4            states: bit 0 a channel in alarm, bit 1 alarm memory, bit 2 alarms muted
//   5            number of the configuration (NConf)
//   6            number of channels N
//   8 + 17 * i   channel i: value, minimum, maximum (floats), counter (Int32), 1 while in alarm
// Records (DownloadRecords, ReadRecords), ULoggerReadDataMemoryResponseData.Data: a record every
//   RecordInterval seconds, oldest first, at most MaxULoggerRecords (then the oldest go), each
//   4 + 4 * N bytes: device time in seconds since 2000-01-01 (Int32), then each channel's value
//   (float) in the configuration's order. The device starts with a day of records; erasing
//   (EraseDataMemory, or a write that asks for it or changes the channels' kinds or the interval)
//   empties them. The response carries the configuration with the device information; a write
//   that asks for the records (ReadMeasuredDataRequested) answers them as they were before it.
// Service memory (256-byte pages, erased bytes read 0xFF): the probe's EEPROM (0x8C000000, at the
//   start a new probe's calibration at 0x50), the service log (0x8E3C0000, 6144 pages; 0x8E460000, 512 pages before firmware 1.14),
//   the operating log (0x8E440000, 256 pages), the JSON buffer (0x8E480000, 256 pages). The logs hold
//   lines "yyyy-MM-dd HH:mm:ss event\n" one after another (the service log: power, configurations,
//   service mode, resets, firmware upgrades; the operating log: alarms, clearing, muting, erasing); the JSON buffer holds
//   the device's last message ended by a zero byte, renewed when service memory is read.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Types;
using MemSectionsEnum = Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.ULoggerProtocol.MemSectionsEnum;

namespace Melvitia.CommService.Stub
{
    /// <summary>
    /// The ULogger's memories, measuring and answers (see the top of the file).
    /// </summary>
    public partial class SimulatedDevice
    {
        #region Constants
        /// <summary>
        /// Most records the ULogger keeps.
        /// </summary>
        public const int MaxULoggerRecords = 20000;

        private const int ULoggerEmailLength = 512;
        private const int ULoggerSectionsConf = 4608;
        private const int ULoggerSectionsEmail = 8192;
        private const uint ULoggerOperatingLog = 0x8E440000;
        private const uint ULoggerJsonBuffer = 0x8E480000;
        private const int ULoggerLogPages = 256;
        private const double ULoggerPeriodSeconds = 600;
        private static readonly DateTime ULoggerEpoch = new DateTime(2000, 1, 1);
        #endregion

        #region Variables
        private readonly ConfigurationBuilderULogger uLoggerBuilder = new ConfigurationBuilderULogger(null, ConfigurationBuilderULogger.ConfId_WhoEncodedEnum.Device);
        private ConfigurationULogger uLoggerConf;
        private byte[] uLoggerBackup;
        private DateTime uLoggerMeasured;
        private DateTime uLoggerNextRecord;
        private float[] uLoggerValues;
        private float[] uLoggerMin;
        private float[] uLoggerMax;
        private int[] uLoggerCounters;
        private bool[] uLoggerAlarms;
        private bool uLoggerAlarmMemory;
        private bool uLoggerAlarmSuspended;
        private bool uLoggerSwitchedOn;
        #endregion

        #region Methods
        /// <summary>
        /// The ULogger's memories at the start: the default configuration, its factory backup, the
        /// device information, a day of records and the first line of the service log.
        /// </summary>
        private void InitULogger()
        {
            deviceInfo = new byte[512];
            deviceInfo[0] = 1;
            deviceInfo[1] = 20;
            deviceInfo[9] = 1;
            deviceInfo[237] = 2;

            var conf = new ConfigurationULogger { Kind = 1, DeviceDescription = "ULogger " + SerialNumber, Firmware = ULoggerFirmware() };
            ConfigurationMemory.SetSerialNumber(conf.SerialNumber.Data, 0, SerialNumber);
            conf.Channels.Add(new ChannelULogger(conf) { Type = ChannelTypeEnum.digiInternalADT7320, AlarmEnabled = true, AlarmLow = 19, AlarmHigh = 24 });
            conf.Channels.Add(new ChannelULogger(conf) { Type = ChannelTypeEnum.trhDigiRHInternal });
            conf.Channels.Add(new ChannelULogger(conf) { Type = ChannelTypeEnum.batteryVoltage });
            if (!uLoggerBuilder.Encode(conf, ref confMemory, 0, out ConfigurationBuilderError error))
            {
                throw new FormatException("The ULogger " + SerialNumber + " cannot hold its default configuration: " + error + ".");
            }
            uLoggerBackup = Copy(confMemory);

            DateTime now = DateTime.Now;
            uLoggerMeasured = now.AddSeconds(-1);
            uLoggerNextRecord = now.AddDays(-1);
            uLoggerSwitchedOn = true;
            ApplyULoggerConfiguration(conf);
            AppendULoggerLog(true, "Power on");
        }

        /// <summary>
        /// Runs a ULogger's operation; false for one that the common answers serve (ping, service
        /// memory, the LAN adapter's areas).
        /// </summary>
        private bool ExecuteULogger(OpType opType, OpRequestData requestData, Guid ticket, out OpResponseData response)
        {
            MeasureULogger(DateTime.Now);
            response = null;
            switch (opType)
            {
                case OpType.ChangeOfState:
                    response = new ULoggerReadCurrentDevStatesResponseData
                    {
                        PingResponseData = (ULoggerPingResponseData)Ping(),
                        IsSwitchedOn = uLoggerSwitchedOn,
                        IsServiceMode = isServiceMode,
                        IsEditConfFromPcMode = editTicket != null,
                        IsAlarm = uLoggerAlarms.Contains(true),
                        IsAlarmMemory = uLoggerAlarmMemory,
                        IsAlarmSuspended = uLoggerAlarmSuspended
                    };
                    return true;
                case OpType.ReadConfiguration when !(requestData is XPortReadConfRequestData):
                    response = ReadULoggerConfiguration(requestData as ULoggerReadConfRequestData);
                    return true;
                case OpType.WriteConfiguration when requestData is ULoggerWriteConfRequestData:
                    var writeRequest = (ULoggerWriteConfRequestData)requestData;
                    // The records asked for are read before the write, which may erase them.
                    response = writeRequest.ReadMeasuredDataRequested ? ULoggerRecords() : null;
                    WriteULoggerConfiguration(writeRequest);
                    return true;
                case OpType.StartEditingConfiguration when requestData is ULoggerKeepEditConfFromPcModeRequestData:
                    var editRequest = (ULoggerKeepEditConfFromPcModeRequestData)requestData;
                    editTicket = ticket;
                    response = new ULoggerKeepEditConfFromPcModeResponseData
                    {
                        NConf = nConf,
                        readConfResponseData = editRequest.ReadConfNoMatterNConfEquals || editRequest.NConf != nConf
                            ? ReadULoggerConfiguration(editRequest.readConfRequestData)
                            : null
                    };
                    return true;
                case OpType.DownloadRecords:
                case OpType.ReadRecords:
                    response = ULoggerRecords();
                    return true;
                case OpType.EraseDataMemory:
                    EraseULoggerRecords();
                    return true;
                case OpType.Display:
                    response = new ULoggerReadCurrentMeasuredDataResponseData { Data = ULoggerMeasuredData() };
                    return true;
                case OpType.ClearCounterAndMinMaxValues when requestData is ULoggerClearCounterAndMinMaxValuesRequestData:
                    ClearULogger((ULoggerClearCounterAndMinMaxValuesRequestData)requestData);
                    return true;
                case OpType.DeactivateAlarms when requestData is ULoggerDeactAlarmsRequestData:
                    bool mute = ((ULoggerDeactAlarmsRequestData)requestData).Switch == ULoggerDeactAlarmSwitchEnum.SuspendAlarms;
                    uLoggerAlarmSuspended |= mute;
                    uLoggerAlarmMemory &= mute;
                    AppendULoggerLog(false, mute ? "Alarms muted" : "Alarm memory deactivated");
                    return true;
                case OpType.ULogger_SetSpecialRegister when requestData is ULoggerControlDeviceRequestData:
                    uLoggerSwitchedOn = ((ULoggerControlDeviceRequestData)requestData).Action == ULoggerControlDeviceEnum.FastSetDeviceInActiveMode;
                    if (!uLoggerSwitchedOn)
                    {
                        isServiceMode = false;
                        editTicket = null;
                    }
                    AppendULoggerLog(true, uLoggerSwitchedOn ? "Active" : "Reset");
                    return true;
                case OpType.EnterService:
                    AppendULoggerLog(true, "Service mode " + (requestData as ULoggerEnterServiceModeRequestData)?.Mode);
                    return false;
                case OpType.ServiceRead:
                    WriteULoggerJsonBuffer();
                    return false;
                default:
                    return false;
            }
        }

        private ULoggerReadDataMemoryResponseData ULoggerRecords()
        {
            return new ULoggerReadDataMemoryResponseData
            {
                Data = Copy(records),
                RamUcData = new byte[0],
                OperatingLogData = new byte[0],
                ReadConfDataULogger = ReadULoggerConfiguration(new ULoggerReadConfRequestData { ReadDeviceInfoData = true })
            };
        }

        private FirmwareMelvitiaType ULoggerFirmware()
        {
            return new FirmwareMelvitiaType(deviceInfo[0], deviceInfo[1], deviceInfo[237], deviceInfo[9]);
        }

        private ULoggerReadConfResponseData ReadULoggerConfiguration(ULoggerReadConfRequestData request)
        {
            MemSectionsEnum mask = request == null ? 0 : request.SectionsMask;
            byte[] confData;
            if ((mask & MemSectionsEnum.ConfigurationBackup) != 0)
            {
                confData = ULoggerSections(uLoggerBackup, 0, ULoggerSectionsConf + ConfigurationBuilderULogger.ConfLength - ULoggerEmailLength);
            }
            else if ((mask & MemSectionsEnum.Sect256) != 0)
            {
                confData = ULoggerSections(uLoggerBackup, ULoggerSectionsEmail, ULoggerSectionsEmail + ULoggerEmailLength);
                Array.Copy(confMemory, confData, Math.Min(confMemory.Length, ULoggerSectionsConf));
            }
            else
            {
                confData = Copy(confMemory);
            }
            bool withInfo = request != null && (request.ReadDeviceInfoData || (mask & MemSectionsEnum.DEVINFO) != 0);
            DateTime now = DateTime.Now;
            return new ULoggerReadConfResponseData
            {
                ConfData = confData,
                DeviceInfoData = withInfo ? Copy(deviceInfo) : null,
                NConf = nConf,
                RtcBasic = new ULoggerRtcBasicData { DtDevice = now + clockOffset, DtCommService = now }
            };
        }

        /// <summary>
        /// The memory in the builder's layout as the device's sections hold it: the e-mail area at
        /// emailAt, the configuration at ULoggerSectionsConf, the rest erased.
        /// </summary>
        private static byte[] ULoggerSections(byte[] memory, int emailAt, int length)
        {
            byte[] sections = Enumerable.Repeat((byte)0xFF, length).ToArray();
            Array.Copy(memory, 0, sections, emailAt, Math.Min(memory.Length, ULoggerEmailLength));
            if (memory.Length > ULoggerEmailLength)
            {
                Array.Copy(memory, ULoggerEmailLength, sections, ULoggerSectionsConf, Math.Min(memory.Length, ConfigurationBuilderULogger.ConfLength) - ULoggerEmailLength);
            }
            return sections;
        }

        private void WriteULoggerConfiguration(ULoggerWriteConfRequestData request)
        {
            if (request.AncestorTicket != editTicket)
            {
                throw new InvalidOperationException("The configuration of the ULogger " + SerialNumber + " is being edited in another session.");
            }
            editTicket = null;
            if (request.WriteToRTCRequested && request.WriteToRtcData != null)
            {
                clockOffset = request.WriteToRtcData.DtDevice - request.WriteToRtcData.DtCommService;
            }

            byte[] image = (request.ConfData ?? new byte[0]).Take(ConfigurationBuilderULogger.ConfLength).ToArray();
            MemSectionsEnum mask = request.SectionsMask;
            if ((mask & MemSectionsEnum.ConfigurationBackup) != 0)
            {
                uLoggerBackup = Copy(image);
            }
            if (mask == 0 || (mask & ~(MemSectionsEnum.DEVINFO | MemSectionsEnum.ConfigurationBackup)) != 0)
            {
                confMemory = image;
                nConf++;
                // A memory that does not decode is kept; the device goes on with the configuration it had.
                var conf = new ConfigurationULogger();
                bool isDecoded = uLoggerBuilder.Decode(confMemory, 0, conf, ULoggerFirmware(), out ConfigurationBuilderError error);
                bool erase = request.DeleteMeasuredDataRequested || (isDecoded && conf.IsNeedEraseRecord(uLoggerConf));
                if (isDecoded)
                {
                    ApplyULoggerConfiguration(conf);
                }
                if (erase)
                {
                    EraseULoggerRecords();
                }
                AppendULoggerLog(true, "Configuration " + nConf + " written" + (isDecoded ? "" : ", not valid: " + error));
            }
        }

        private void ApplyULoggerConfiguration(ConfigurationULogger conf)
        {
            int channels = conf.Channels.Count;
            if (uLoggerConf == null || uLoggerConf.Channels.Count != channels)
            {
                uLoggerValues = Enumerable.Repeat(float.NaN, channels).ToArray();
                uLoggerMin = Enumerable.Repeat(float.NaN, channels).ToArray();
                uLoggerMax = Enumerable.Repeat(float.NaN, channels).ToArray();
                uLoggerCounters = new int[channels];
                uLoggerAlarms = new bool[channels];
            }
            uLoggerConf = conf;
        }

        /// <summary>
        /// Measures once a second since the last measurement (the last hour at most) and adds the
        /// records that have come due by now.
        /// </summary>
        private void MeasureULogger(DateTime now)
        {
            if (uLoggerMeasured < now.AddHours(-1))
            {
                uLoggerMeasured = now.AddHours(-1);
            }
            for (; uLoggerMeasured.AddSeconds(1) <= now; uLoggerMeasured = uLoggerMeasured.AddSeconds(1))
            {
                bool isAlarm = false;
                for (int i = 0; i < uLoggerValues.Length; i++)
                {
                    ChannelULogger channel = uLoggerConf.Channels[i];
                    float value = ULoggerValue(i, uLoggerMeasured.AddSeconds(1), out float mean);
                    uLoggerMin[i] = float.IsNaN(uLoggerMin[i]) ? value : Math.Min(uLoggerMin[i], value);
                    uLoggerMax[i] = float.IsNaN(uLoggerMax[i]) ? value : Math.Max(uLoggerMax[i], value);
                    if (uLoggerValues[i] < mean && value >= mean)
                    {
                        uLoggerCounters[i]++;
                    }
                    uLoggerValues[i] = value;
                    uLoggerAlarms[i] = channel.AlarmEnabled && (value < channel.AlarmLow || value > channel.AlarmHigh);
                    isAlarm |= uLoggerAlarms[i];
                }
                if (!isAlarm)
                {
                    uLoggerAlarmSuspended = false;
                }
                else if (!uLoggerAlarmMemory)
                {
                    uLoggerAlarmMemory = true;
                    AppendULoggerLog(false, "Alarm");
                }
            }
            RecordULogger(now);
        }

        /// <summary>
        /// The value of channel i at time, swinging about the mean of its quantity.
        /// </summary>
        private float ULoggerValue(int i, DateTime time, out float mean)
        {
            float amplitude;
            ChannelTypeEnum type = uLoggerConf.Channels[i].Type;
            switch (type)
            {
                case ChannelTypeEnum.trhDigiRHInternal:
                case ChannelTypeEnum.trhDigiRHExternal:
                    mean = 45; amplitude = 10; break;
                case ChannelTypeEnum.batteryVoltage:
                    mean = 3.6f; amplitude = 0.1f; break;
                case ChannelTypeEnum.atmosphericPressure:
                    mean = 1013; amplitude = 5; break;
                case ChannelTypeEnum.co2:
                    mean = 800; amplitude = 200; break;
                case ChannelTypeEnum.co2Percent:
                    mean = 0.08f; amplitude = 0.02f; break;
                default:
                    if (ChannelTypeHashSets.ChannelTemperature.Contains(type)) { mean = 21.5f; amplitude = 3; }
                    else if (ChannelTypeHashSets.ChannelVoltage.Contains(type)) { mean = 5; amplitude = 2; }
                    else if (ChannelTypeHashSets.ChannelCurrent.Contains(type)) { mean = 12; amplitude = 4; }
                    else if (ChannelTypeHashSets.ChannelResistADC.Contains(type)) { mean = 1000; amplitude = 100; }
                    else { mean = 8; amplitude = 2; }
                    break;
            }
            double phase = 2 * Math.PI * ((time - ULoggerEpoch).TotalSeconds + 97 * i) / ULoggerPeriodSeconds;
            return mean + amplitude * (float)Math.Sin(phase);
        }

        private int ULoggerDeviceSeconds(DateTime time)
        {
            return (int)(time + clockOffset - ULoggerEpoch).TotalSeconds;
        }

        private void RecordULogger(DateTime now)
        {
            int interval = Math.Max(1, uLoggerConf.RecordInterval);
            if (uLoggerNextRecord > now)
            {
                return;
            }
            long due = (long)((now - uLoggerNextRecord).TotalSeconds / interval) + 1;
            uLoggerNextRecord = uLoggerNextRecord.AddSeconds(interval * Math.Max(0, due - MaxULoggerRecords));
            int count = (int)Math.Min(due, MaxULoggerRecords);
            int size = 4 + 4 * uLoggerValues.Length;
            byte[] added = new byte[count * size];
            for (int k = 0; k < count; k++, uLoggerNextRecord = uLoggerNextRecord.AddSeconds(interval))
            {
                ConfigurationMemory.SetInt32(added, k * size, ULoggerDeviceSeconds(uLoggerNextRecord));
                for (int i = 0; i < uLoggerValues.Length; i++)
                {
                    ConfigurationMemory.SetSingle(added, k * size + 4 + 4 * i, ULoggerValue(i, uLoggerNextRecord, out float mean));
                }
            }
            records = records.Concat(added).Skip(Math.Max(0, records.Length + added.Length - MaxULoggerRecords * size)).ToArray();
        }

        private void EraseULoggerRecords()
        {
            records = new byte[0];
            uLoggerNextRecord = DateTime.Now.AddSeconds(Math.Max(1, uLoggerConf.RecordInterval));
            AppendULoggerLog(false, "Records erased");
        }

        private byte[] ULoggerMeasuredData()
        {
            int channels = uLoggerValues.Length;
            byte[] data = new byte[8 + 17 * channels];
            ConfigurationMemory.SetInt32(data, 0, ULoggerDeviceSeconds(DateTime.Now));
            data[4] = (byte)((uLoggerAlarms.Contains(true) ? 1 : 0) | (uLoggerAlarmMemory ? 2 : 0) | (uLoggerAlarmSuspended ? 4 : 0));
            data[5] = nConf;
            data[6] = (byte)channels;
            for (int i = 0; i < channels; i++)
            {
                int at = 8 + 17 * i;
                ConfigurationMemory.SetSingle(data, at, uLoggerValues[i]);
                ConfigurationMemory.SetSingle(data, at + 4, uLoggerMin[i]);
                ConfigurationMemory.SetSingle(data, at + 8, uLoggerMax[i]);
                ConfigurationMemory.SetInt32(data, at + 12, uLoggerCounters[i]);
                data[at + 16] = (byte)(uLoggerAlarms[i] ? 1 : 0);
            }
            return data;
        }

        private void ClearULogger(ULoggerClearCounterAndMinMaxValuesRequestData request)
        {
            bool counters = request.Switch == ULoggerClearCounterAndMinMaxSwitchEnum.ClearCounters;
            for (int i = 0; request.ChannelsMask != null && i < Math.Min(uLoggerValues.Length, request.ChannelsMask.Length); i++)
            {
                if (!request.ChannelsMask[i])
                {
                    continue;
                }
                if (counters)
                {
                    uLoggerCounters[i] = 0;
                }
                else
                {
                    uLoggerMin[i] = uLoggerValues[i];
                    uLoggerMax[i] = uLoggerValues[i];
                }
            }
            AppendULoggerLog(false, counters ? "Counters cleared" : "Minima and maxima cleared");
        }

        /// <summary>
        /// Adds a line to the service log (service) or the operating log; a full log takes no more.
        /// </summary>
        private void AppendULoggerLog(bool service, string text)
        {
            bool isOld = uLoggerConf != null && uLoggerConf.IsFwLess114;
            uint address = service ? (isOld ? 0x8E460000u : 0x8E3C0000u) : ULoggerOperatingLog;
            uint end = address + (uint)((service ? (isOld ? 512 : 6144) : ULoggerLogPages) * ServicePageSize);
            byte[] line = Encoding.ASCII.GetBytes((DateTime.Now + clockOffset).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + text + "\n");
            for (uint page = address; page < end; page += ServicePageSize)
            {
                int free = Array.IndexOf(ReadService(page, 1), (byte)0xFF);
                if (free >= 0)
                {
                    if (page + free + line.Length <= end)
                    {
                        WriteService((uint)(page + free), line);
                    }
                    return;
                }
            }
        }

        private void WriteULoggerJsonBuffer()
        {
            string json = string.Format(CultureInfo.InvariantCulture, "{{\"sn\":{0},\"nconf\":{1},\"time\":\"{2:yyyy-MM-ddTHH:mm:ss}\",\"values\":[{3}]}}",
                SerialNumber, nConf, DateTime.Now + clockOffset, string.Join(",", uLoggerValues.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))));
            WriteService(ULoggerJsonBuffer, Encoding.ASCII.GetBytes(json + "\0"));
        }
        #endregion
    }
}
