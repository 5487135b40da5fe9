using System;
using System.Linq;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;

namespace Melvitia.Configuration.Builder.Multilogger
{
    /// <summary>
    /// What a multilogger's builder can find wrong.
    /// </summary>
    public enum ConfigurationBuilderMultiloggerErrorEnum
    {
        /// <summary>The memory ends before the decoded sections do.</summary>
        ShortMemory,
        /// <summary>The serial number is no BCD number (such as an erased memory's).</summary>
        InvalidSerialNumber,
        /// <summary>An input's number is above 3.</summary>
        InputOutOfRange,
        /// <summary>More channels than the memory holds.</summary>
        TooManyChannels
    }

    /// <summary>
    /// Errors of a multilogger's configuration builder.
    /// </summary>
    public class ConfigurationBuilderMultiloggerError : ConfigurationBuilderError<ConfigurationBuilderMultiloggerErrorEnum>
    {
    }

    /// <summary>
    /// Turns a multilogger's EEPROM (64 pages of 1 KB) into its configuration and back. Pages 1 to
    /// 4 hold what identifies the device, its inputs and channels: the serial number (BCD) at 0,
    /// the kind at 0x04, the PIN protection at 0x06, the number of channels at 0x07, the PIN at
    /// 0x08, the record interval at 0x0C, the description at 0x10, the configuration number at
    /// 0xFF, the inputs from 0x100 (0x40 each, by number: set, type, description) and the channels
    /// from 0x200 (0x40 each: number, input, description). Pages 5 to 8 (from 0x1000) hold the
    /// network module, section 2 (from 0x2000) the service information and calibration
    /// constants; sections 3 and 4 keep the factory configuration, a copy of sections 1 and 2.
    /// </summary>
    public class ConfigurationBuilderMultilogger
    {
        #region Constants
        /// <summary>
        /// Length of the EEPROM.
        /// </summary>
        public const int EepromLength = 0x10000;

        /// <summary>
        /// Length of an EEPROM page.
        /// </summary>
        public const int PageLength = 0x400;

        /// <summary>
        /// Length of sections 1 and 2, the configuration; the factory configuration follows.
        /// </summary>
        public const int ConfigurationLength = 0x4000;

        /// <summary>
        /// Channels the memory holds at the most.
        /// </summary>
        public const int MaxChannels = 16;

        private const int InputsAt = 0x100;
        private const int ChannelsAt = 0x200;
        private const int ItemLength = 0x40;
        private const int XPortAt = 0x1000;
        private const int ServiceAt = 0x2000;
        private const int ServiceInputsAt = 0x2100;
        private const int ServiceInputLength = 0x20;
        #endregion

        #region Events
        /// <summary>
        /// Tells why a memory could not be decoded or encoded.
        /// </summary>
        public event LogMessageEventHandler LogMessageEvent;
        #endregion

        #region Methods
        /// <summary>
        /// Sets conf from the memory that starts at offset of data: from pages 1 to 4 only for
        /// EepromSectionsEnum.page1_4, else from sections 1 and 2. False, with the errors, when
        /// the memory is too short or holds no serial number.
        /// </summary>
        public bool Decode(byte[] data, int offset, ConfigurationMultiLogger conf, EepromSectionsEnum sections, out ConfigurationBuilderMultiloggerError error)
        {
            error = new ConfigurationBuilderMultiloggerError();
            int length = sections == EepromSectionsEnum.page1_4 ? 4 * PageLength : ConfigurationLength;
            if (data == null || data.Length < offset + length)
                error.Errors.Add(ConfigurationBuilderMultiloggerErrorEnum.ShortMemory);
            else if (!ConfigurationMemory.IsSerialNumber(data, offset))
                error.Errors.Add(ConfigurationBuilderMultiloggerErrorEnum.InvalidSerialNumber);
            if (error.Errors.Count > 0)
                return Failed("decode", error);

            var fields = new ConfigurationFields(data, offset, false);
            Identity(fields, conf);
            conf.Inputs.Clear();
            for (byte number = 0; number < ConfigurationMultiLogger.InputsCount; number++)
            {
                if (data[offset + InputsAt + number * ItemLength] != 0)
                {
                    var input = new DeviceInput(conf) { Number = number };
                    Input(fields, input);
                    conf.Inputs.Add(input);
                }
            }
            conf.Channels.Clear();
            int channels = Math.Min((int)data[offset + 0x07], MaxChannels);
            for (int i = 0; i < channels; i++)
            {
                var channel = new ChannelMultilogger(conf);
                Channel(fields, i, channel);
                conf.Channels.Add(channel);
            }
            if (sections != EepromSectionsEnum.page1_4)
            {
                XPort(fields, conf.XPort);
                conf.ServiceInformation.Inputs.Clear();
                for (int i = 0; i < ConfigurationMultiLogger.InputsCount; i++)
                    conf.ServiceInformation.Inputs.Add(new InputServiceInformation(conf));
                Service(fields, conf);
            }
            return true;
        }

        /// <summary>
        /// Writes conf into sections 1 and 2 of the memory that starts at offset of data, which
        /// grows to hold them; the other bytes stay. False, with the errors, when an input's
        /// number or the number of channels does not fit the memory.
        /// </summary>
        public bool Encode(ConfigurationMultiLogger conf, ref byte[] data, int offset, out ConfigurationBuilderMultiloggerError error)
        {
            error = new ConfigurationBuilderMultiloggerError();
            if (conf.Inputs.Any(i => i.Number >= ConfigurationMultiLogger.InputsCount))
                error.Errors.Add(ConfigurationBuilderMultiloggerErrorEnum.InputOutOfRange);
            if (conf.Channels.Count > MaxChannels)
                error.Errors.Add(ConfigurationBuilderMultiloggerErrorEnum.TooManyChannels);
            if (error.Errors.Count > 0)
                return Failed("encode", error);

            if (data == null || data.Length < offset + ConfigurationLength)
                Array.Resize(ref data, offset + ConfigurationLength);
            var fields = new ConfigurationFields(data, offset, true);
            Identity(fields, conf);
            data[offset + 0x07] = (byte)conf.Channels.Count;
            Array.Clear(data, offset + InputsAt, ConfigurationMultiLogger.InputsCount * ItemLength);
            foreach (DeviceInput input in conf.Inputs)
            {
                data[offset + InputsAt + input.Number * ItemLength] = 1;
                Input(fields, input);
            }
            for (int i = 0; i < conf.Channels.Count; i++)
                Channel(fields, i, conf.Channels[i]);
            XPort(fields, conf.XPort);
            Service(fields, conf);
            return true;
        }

        private bool Failed(string action, ConfigurationBuilderMultiloggerError error)
        {
            LogMessageEvent?.Invoke(this, new LogMessageEventArgs(LogTypeEnum.Error, "Cannot " + action + " the multilogger's configuration: " + error, null));
            return false;
        }

        private static void Identity(ConfigurationFields f, ConfigurationMultiLogger c)
        {
            f.At(0x00).SerialNumber(() => c.SerialNumber, v => c.SerialNumber = v);
            f.UInt16(() => (ushort)c.Kind, v => c.Kind = v);
            f.Bool(() => c.DeactPINProtection, v => c.DeactPINProtection = v);
            f.At(0x08).Int32(() => c.DeactPIN, v => c.DeactPIN = v);
            f.Int32(() => c.RecordInterval, v => c.RecordInterval = v);
            f.String(64, () => c.DeviceDescription, v => c.DeviceDescription = v);
            f.At(0xFF).Byte(() => c.ConfNumber, v => c.ConfNumber = v);
        }

        private static void Input(ConfigurationFields f, DeviceInput input)
        {
            f.At(InputsAt + input.Number * ItemLength + 1).Byte(() => (byte)input.InputType, v => input.InputType = (DeviceInputTypeEnum)v);
            f.String(32, () => input.Description, v => input.Description = v);
        }

        private static void Channel(ConfigurationFields f, int index, ChannelMultilogger channel)
        {
            f.At(ChannelsAt + index * ItemLength).Byte(() => channel.Number, v => channel.Number = v);
            f.Byte(() => channel.InputNumber, v => channel.InputNumber = v);
            f.String(32, () => channel.Description, v => channel.Description = v);
        }

        private static void XPort(ConfigurationFields f, XPortMultilogger x)
        {
            f.At(XPortAt).Bool(() => x.IsDHCP, v => x.IsDHCP = v);
            f.String(16, () => x.IPAddr, v => x.IPAddr = v);
            f.String(16, () => x.DNS, v => x.DNS = v);
            f.Int32(() => x.MTUSize, v => x.MTUSize = v);
            f.String(16, () => x.SNMPReadCommunity, v => x.SNMPReadCommunity = v);
            f.String(16, () => x.SNMPWriteCommunity, v => x.SNMPWriteCommunity = v);
            f.Bool(() => x.TunnelEnabled, v => x.TunnelEnabled = v);
            f.Int32(() => x.TunnelPort, v => x.TunnelPort = v);
            f.Bool(() => x.WebEnabled, v => x.WebEnabled = v);
            f.Bool(() => x.WebConfig, v => x.WebConfig = v);
            f.Int32(() => x.WebPort, v => x.WebPort = v);
            f.Bool(() => x.ModbusEnabled, v => x.ModbusEnabled = v);
            f.Int32(() => x.ModbusPort, v => x.ModbusPort = v);

            EmailMultilogger e = x.Email;
            f.At(XPortAt + 0x100).Bool(() => e.Enabled, v => e.Enabled = v);
            f.Int32(() => e.Port, v => e.Port = v);
            f.Bool(() => e.SMTPAuth, v => e.SMTPAuth = v);
            f.Bool(() => e.ReducedEmails, v => e.ReducedEmails = v);
            f.String(32, () => e.Address, v => e.Address = v);
            f.String(32, () => e.UserName, v => e.UserName = v);
            f.String(32, () => e.Password, v => e.Password = v);
            f.String(32, () => e.From, v => e.From = v);
            f.String(32, () => e.CustomizedAlarmNotice, v => e.CustomizedAlarmNotice = v);
            f.String(32, () => e.CustomizedClearNotice, v => e.CustomizedClearNotice = v);
            f.String(32, () => e.CustomizedSystemNotice, v => e.CustomizedSystemNotice = v);
            f.String(32, () => e.CustomizedMemoryNotice, v => e.CustomizedMemoryNotice = v);
            // Each flag first: setting it resets its interval.
            f.Bool(() => e.ChannelAlarmRepetitionEnabled, v => e.ChannelAlarmRepetitionEnabled = v);
            f.Int32(() => e.ChannelAlarmRepetitionInterval, v => e.ChannelAlarmRepetitionInterval = v);
            f.Bool(() => e.KeepAliveEnabled, v => e.KeepAliveEnabled = v);
            f.Int32(() => e.KeepAliveRepetitionInterval, v => e.KeepAliveRepetitionInterval = v);

            SoapMultilogger s = x.Soap;
            f.At(XPortAt + 0x300).Int32(() => s.Port, v => s.Port = v);
            f.Int32(() => s.SendingInterval, v => s.SendingInterval = v);
            f.Bool(() => s.AsynchronousConnection, v => s.AsynchronousConnection = v);
            f.String(32, () => s.Address, v => s.Address = v);

            DataLinkMultilogger d = x.DataLink;
            f.At(XPortAt + 0x400).Bool(() => d.Enabled, v => d.Enabled = v);
            f.Bool(() => d.AsynchronousConnection, v => d.AsynchronousConnection = v);
            f.String(60, () => d.Address, v => d.Address = v);
            f.Int32(() => d.Port, v => d.Port = v);
            f.Int32(() => d.Interval, v => d.Interval = v);
            f.Int32(() => d.RecordDownloadInterval, v => d.RecordDownloadInterval = v);
            f.Bool(() => d.EraseMemory, v => d.EraseMemory = v);
            f.String(46, () => d.DatabaseKey, v => d.DatabaseKey = v);
        }

        private static void Service(ConfigurationFields f, ConfigurationMultiLogger c)
        {
            ServiceInformation s = c.ServiceInformation;
            ManufacturingInfo m = s.ManufacturInfo;
            f.At(ServiceAt).Date(() => s.CalibrationDate, v => s.CalibrationDate = v);
            f.SerialNumber(() => m.BoardSerialNumber, v => m.BoardSerialNumber = v);
            f.Date(() => m.ManufactureDate, v => m.ManufactureDate = v);
            f.String(16, () => m.Series, v => m.Series = v);
            f.String(64, () => m.Note, v => m.Note = v);
            f.Byte(() => c.CalibrationConstants.PressureHW, v => c.CalibrationConstants.PressureHW = v);
            f.Byte(() => c.CalibrationConstants.CO2HW, v => c.CalibrationConstants.CO2HW = v);
            for (int i = 0; i < Math.Min(s.Inputs.Count, ConfigurationMultiLogger.InputsCount); i++)
            {
                InputServiceInformation input = s.Inputs[i];
                f.At(ServiceInputsAt + i * ServiceInputLength).Single(() => input.Value1_A, v => input.Value1_A = v);
                f.Single(() => input.Value1_B, v => input.Value1_B = v);
                f.Single(() => input.Value2_A, v => input.Value2_A = v);
                f.Single(() => input.Value2_B, v => input.Value2_B = v);
                f.UInt32(() => input.ADC1_A, v => input.ADC1_A = v);
                f.UInt32(() => input.ADC1_B, v => input.ADC1_B = v);
                f.UInt32(() => input.ADC2_A, v => input.ADC2_A = v);
                f.UInt32(() => input.ADC2_B, v => input.ADC2_B = v);
            }
        }
        #endregion
    }
}
