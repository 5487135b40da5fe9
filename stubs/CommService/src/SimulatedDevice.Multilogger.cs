// Stand-in for a multilogger: its EEPROM (64 pages of 1 KB, laid out by
// ConfigurationBuilderMultilogger; at first a default configuration with its serial number - a
// digital probe on input 0 measuring temperature and humidity, an analog input 1 - in sections 1
// and 2 and again, as the factory configuration, in sections 3 and 4) and its device information
// (the firmware's four bytes, which a ping answers with the serial number). A read or write
// touches only the pages of its mask (bit n is page n + 1); a write needs the session of editing
// from the PC that StartEditingConfiguration opened and ends it (so does cancelling that
// operation). Each input with a digital probe holds the probe's EEPROM image (256 bytes, its
// calibration at 0x50, see DigiSondConfigurationBuilder).
// A download returns the records as SimulatedDevice.Loggers.cs describes them, a value for each
// channel of the configuration. Display returns for each channel its value now and its minimum and
// maximum since they were cleared (Single each), then the counter (UInt32, one count every 10 s
// since it was cleared) and the alarm states (bit 0: a channel above 24 now, bit 1: alarm memory,
// a channel was above 24 since the memory was deactivated, bit 2: muted since then); the time
// marks are those of the minimum and maximum.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.Sonds;
using Melvitia.ConfigurationBuilder.Sonds;
using Melvitia.Types;

namespace Melvitia.CommService.Stub
{
    public partial class SimulatedDevice
    {
        #region Constants
        private const float MultiloggerAlarmLevel = 24;
        private const int ProbeImageLength = 256;
        #endregion

        #region Variables
        private readonly Dictionary<byte, byte[]> probes = new Dictionary<byte, byte[]>();
        private readonly Dictionary<int, DateTime> minMaxCleared = new Dictionary<int, DateTime>();
        private DateTime counterCleared = DateTime.Now;
        private DateTime alarmDeactivated = DateTime.MinValue;
        private bool isAlarmMuted;
        #endregion

        #region Methods
        /// <summary>
        /// Answers the operations of a multilogger; false for another device or operation.
        /// </summary>
        private bool ExecuteMultilogger(OpType opType, OpRequestData requestData, Guid ticket, out OpResponseData response)
        {
            response = null;
            if (DevType != DevType.Multilogger)
            {
                return false;
            }
            if (confMemory.Length == 0)
            {
                CreateMultiloggerMemory();
            }
            ConfigurationMultiLogger conf = MultiloggerConfiguration();
            switch (opType)
            {
                case OpType.ReadConfiguration when !(requestData is XPortReadConfRequestData):
                    var read = requestData as MultiloggerReadConfRequestData;
                    var image = new byte[ConfigurationBuilderMultilogger.EepromLength];
                    ForEachPage(read == null ? ulong.MaxValue : read.PagesMask, at => Array.Copy(confMemory, at, image, at, ConfigurationBuilderMultilogger.PageLength));
                    response = new MultiloggerReadConfResponseData { Data = image, NConf = nConf };
                    return true;
                case OpType.WriteConfiguration when requestData is MultiloggerWriteConfRequestData write:
                    WriteMultiloggerEeprom(write);
                    return true;
                case OpType.StartEditingConfiguration:
                    editTicket = ticket;
                    return true;
                case OpType.DownloadRecords:
                case OpType.ReadRecords:
                    response = new MultiloggerReadDataMemoryResponseData
                    {
                        Data = RecordsMemory(new byte[0], conf.Channels.Count, conf.RecordInterval),
                        ConfData = Copy(confMemory),
                        DeviceInfoData = Copy(deviceInfo)
                    };
                    return true;
                case OpType.EraseDataMemory:
                    recordsStart = DateTime.Now;
                    return true;
                case OpType.Display:
                    response = new MultiloggerReadCurrentMeasuredDataResponseData { Data = MultiloggerValues(conf, false) };
                    return true;
                case OpType.ReadMinMaxTimeMarks:
                    response = new MultiloggerReadMinMaxTimeMarksResponseData { Data = MultiloggerValues(conf, true) };
                    return true;
                case OpType.ClearCounterAndMinMaxValues:
                    ClearMultilogger(conf, (MultiloggerClearCounterAndMinMaxValuesRequestData)requestData);
                    return true;
                case OpType.DeactivateAlarms:
                    var deactivate = (MultiloggerDeactAlarmsRequestData)requestData;
                    if (conf.DeactPINProtection && deactivate.Pin != conf.DeactPIN)
                    {
                        throw new InvalidOperationException("The PIN to deactivate the alarms is wrong.");
                    }
                    isAlarmMuted = deactivate.Switch == MultiloggerDeactAlarmSwitchEnum.MuteAlarm;
                    if (!isAlarmMuted)
                    {
                        alarmDeactivated = DateTime.Now;
                    }
                    return true;
                case OpType.ReadEEPROMDigiSond:
                    response = new MultiloggerReadEEPROMDigiSondResponseData { EEPROMDigiSondData = Copy(Probe(conf, ((MultiloggerReadEEPROMDigiSondRequestData)requestData).InputIndex)) };
                    return true;
                case OpType.WriteEEPROMDigiSond:
                    var probeWrite = (MultiloggerWriteEEPROMDigiSondRequestData)requestData;
                    Array.Copy(probeWrite.Data, 0, Probe(conf, probeWrite.InputIndex), DigiSondConfigurationBuilder.CalibOffset,
                        Math.Min(probeWrite.Data.Length, DigiSondConfigurationBuilder.CalibLength));
                    return true;
                case OpType.SendTestEmails:
                    if (!conf.XPort.Email.Enabled)
                    {
                        throw new InvalidOperationException("The multilogger sends no e-mails: e-mail is off in its configuration.");
                    }
                    return true;
                case OpType.SetSupplyRegistersToSleepMode:
                    IsOnline = false;
                    return true;
                default:
                    return false;
            }
        }

        private void CreateMultiloggerMemory()
        {
            var conf = new ConfigurationMultiLogger { Kind = 1, DeviceDescription = "Multilogger " + SerialNumber };
            ConfigurationMemory.SetSerialNumber(conf.SerialNumber.Data, 0, SerialNumber);
            conf.Inputs.Add(new DeviceInput(conf) { Number = 0, InputType = DeviceInputTypeEnum.MiniDin, Description = "Probe" });
            conf.Inputs.Add(new DeviceInput(conf) { Number = 1, InputType = DeviceInputTypeEnum.Analog, Description = "Analog input" });
            conf.Channels.Add(new ChannelMultilogger(conf) { Number = 0, InputNumber = 0, Description = "Temperature" });
            conf.Channels.Add(new ChannelMultilogger(conf) { Number = 1, InputNumber = 0, Description = "Humidity" });
            conf.Channels.Add(new ChannelMultilogger(conf) { Number = 2, InputNumber = 1, Description = "Current" });
            byte[] eeprom = new byte[ConfigurationBuilderMultilogger.EepromLength];
            new ConfigurationBuilderMultilogger().Encode(conf, ref eeprom, 0, out ConfigurationBuilderMultiloggerError error);
            Array.Copy(eeprom, 0, eeprom, ConfigurationBuilderMultilogger.ConfigurationLength, ConfigurationBuilderMultilogger.ConfigurationLength);
            confMemory = eeprom;
            deviceInfo = new FirmwareMelvitiaType(2, 10, 1, 3).Data;
        }

        /// <summary>
        /// The configuration the EEPROM holds; one without channels when it does not decode.
        /// </summary>
        private ConfigurationMultiLogger MultiloggerConfiguration()
        {
            var conf = new ConfigurationMultiLogger();
            return new ConfigurationBuilderMultilogger().Decode(confMemory, 0, conf, EepromSectionsEnum.section1_6, out ConfigurationBuilderMultiloggerError error)
                ? conf
                : new ConfigurationMultiLogger();
        }

        private void WriteMultiloggerEeprom(MultiloggerWriteConfRequestData request)
        {
            if (editTicket == null || request.AncestorTicket != editTicket)
            {
                throw new InvalidOperationException("The multilogger is not in the mode where its configuration is edited from the PC.");
            }
            editTicket = null;
            byte[] data = request.ConfData ?? new byte[0];
            ForEachPage(request.PagesMask, at =>
            {
                if (at < data.Length)
                {
                    Array.Copy(data, at, confMemory, at, Math.Min(ConfigurationBuilderMultilogger.PageLength, data.Length - at));
                }
            });
            if (request.DeleteMeasuredDataRequested)
            {
                recordsStart = DateTime.Now;
            }
            nConf++;
            var builder = new ConfigurationBuilderMultilogger();
            var conf = new ConfigurationMultiLogger();
            if (builder.Decode(confMemory, 0, conf, EepromSectionsEnum.section1_6, out ConfigurationBuilderMultiloggerError error))
            {
                conf.ConfNumber = nConf;
                builder.Encode(conf, ref confMemory, 0, out error);
                SerialNumber = conf.SerialNumber.ToBCDInt();
            }
        }

        private static void ForEachPage(ulong mask, Action<int> page)
        {
            for (int n = 0; n < ConfigurationBuilderMultilogger.EepromLength / ConfigurationBuilderMultilogger.PageLength; n++)
            {
                if ((mask >> n & 1) != 0)
                {
                    page(n * ConfigurationBuilderMultilogger.PageLength);
                }
            }
        }

        private DateTime MinMaxCleared(int channel)
        {
            DateTime cleared;
            return minMaxCleared.TryGetValue(channel, out cleared) ? cleared : DateTime.MinValue;
        }

        private void ClearMultilogger(ConfigurationMultiLogger conf, MultiloggerClearCounterAndMinMaxValuesRequestData request)
        {
            if (request.Switch == MultiloggerClearCounterAndMinMaxSwitchEnum.ClearCounter)
            {
                counterCleared = DateTime.Now;
                return;
            }
            for (int channel = 0; channel < conf.Channels.Count; channel++)
            {
                if (request.ClearMinMaxChannelsMask == null || (channel < request.ClearMinMaxChannelsMask.Length && request.ClearMinMaxChannelsMask[channel]))
                {
                    minMaxCleared[channel] = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// The measured data (timeMarks false) or the min/max time marks (true) of the channels.
        /// </summary>
        private byte[] MultiloggerValues(ConfigurationMultiLogger conf, bool timeMarks)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                DateTime now = DateTime.Now;
                bool isAlarm = false;
                bool isAlarmMemory = false;
                for (int channel = 0; channel < conf.Channels.Count; channel++)
                {
                    MinMax(channel, MinMaxCleared(channel), conf.RecordInterval, out float min, out DateTime minAt, out float max, out DateTime maxAt);
                    if (timeMarks)
                    {
                        writer.Write(DeviceSeconds(minAt));
                        writer.Write(DeviceSeconds(maxAt));
                        continue;
                    }
                    writer.Write(SimulatedValue(channel, now));
                    writer.Write(min);
                    writer.Write(max);
                    isAlarm |= SimulatedValue(channel, now) > MultiloggerAlarmLevel;
                    MinMax(channel, alarmDeactivated, conf.RecordInterval, out min, out minAt, out max, out maxAt);
                    isAlarmMemory |= max > MultiloggerAlarmLevel;
                }
                if (!timeMarks)
                {
                    writer.Write((uint)((now - counterCleared).TotalSeconds / 10));
                    writer.Write((byte)((isAlarm ? 1 : 0) | (isAlarmMemory ? 2 : 0) | (isAlarmMuted ? 4 : 0)));
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The EEPROM image of the digital probe on input, at first with no calibration.
        /// </summary>
        private byte[] Probe(ConfigurationMultiLogger conf, byte input)
        {
            if (!conf.Inputs.Any(i => i.Number == input && i.IsInputTypeMiniDin))
            {
                throw new InvalidOperationException("No digital probe is connected to input " + input + " of the multilogger.");
            }
            byte[] image;
            if (!probes.TryGetValue(input, out image))
            {
                image = new byte[ProbeImageLength];
                new DigiSondConfigurationBuilder().EncodeCalib(new DigiSondConfiguration(), ref image, DigiSondConfigurationBuilder.CalibOffset);
                probes[input] = image;
            }
            return image;
        }
        #endregion
    }
}
