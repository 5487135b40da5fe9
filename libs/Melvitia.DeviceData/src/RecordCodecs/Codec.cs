using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Types;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs.Commeter;
using Melvitia.RecordCodecs.RSLogger;
using Melvitia.RecordCodecs.SgxSensor;
using Melvitia.RecordCodecs.ULogger;
using Melvitia.Types;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Kinds of device file that the program tells apart.
    /// </summary>
    public enum DeviceFileTypeEnum
    {
        Unknown,
        MxFileULogger,
        MxFileRSLogger
    }

    /// <summary>
    /// What a codec can find wrong in a file.
    /// </summary>
    public enum ErrorCodes
    {
        /// <summary>The configuration block does not decode.</summary>
        confNotDecoded,
        /// <summary>The records block is not a header and whole records.</summary>
        dataDamaged,
        /// <summary>The configuration names another device than the one it is kept in.</summary>
        deviceIdNotMatch
    }

    /// <summary>
    /// An error a codec found, with its text.
    /// </summary>
    public class ErrorReport
    {
        #region Properties
        /// <summary>
        /// What was found wrong.
        /// </summary>
        public ErrorCodes ErrorCode { get; set; }

        /// <summary>
        /// The details.
        /// </summary>
        public string Message { get; set; }
        #endregion

        #region Methods
        public override string ToString()
        {
            return ErrorCode + ": " + Message;
        }
        #endregion
    }

    /// <summary>
    /// Decodes the records of a device file (MSX entries) with its configuration and device
    /// information. Every family's records block is laid out alike: a header of the family's
    /// length, then one record per record interval, oldest first, each the device's time in
    /// seconds since 2000-01-01 (Int32) and a value (Single) for each channel of the
    /// configuration, numbers little-endian.
    /// </summary>
    public abstract class Codec
    {
        #region Constants
        private static readonly DateTime deviceEpoch = new DateTime(2000, 1, 1);
        private static readonly string[] computedUnits = { "°C", "g/m3", "g/kg", "g/kg", "kJ/kg", "" };
        private const double standardPressure = 1013.25;
        #endregion

        #region Variables
        private MSXEntries entries;
        #endregion

        #region Properties
        /// <summary>
        /// The records of the last successful decoding (or one that found only that the device
        /// does not match); null before.
        /// </summary>
        public RecordData RecordData { get; private set; }

        /// <summary>
        /// The errors of the last decoding.
        /// </summary>
        public List<ErrorReport> ErrorReports { get; } = new List<ErrorReport>();

        /// <summary>
        /// Length of the header before the records.
        /// </summary>
        protected virtual int HeaderLength => 0;
        #endregion

        #region Methods
        /// <summary>
        /// The codec of the family of the device the entries come from.
        /// </summary>
        public static Codec Create(MSXEntries entries)
        {
            Codec codec;
            switch (entries.DevType)
            {
                case DevType.ULogger: codec = new CodecULogger(); break;
                case DevType.Multilogger: codec = new CodecMultilogger(); break;
                case DevType.RSLogger: codec = new CodecRSLogger(); break;
                case DevType.Commeter: codec = new CodecCommeter(); break;
                case DevType.Sigfox: codec = new CodecSgxSensor(); break;
                default: throw new NotSupportedException("Records of " + entries.DevType + " cannot be decoded.");
            }
            codec.entries = entries;
            return codec;
        }

        /// <summary>
        /// Decodes the entries the codec was created for.
        /// </summary>
        public bool Decode()
        {
            return Decode(entries.DevDataBlock.Data, entries.DevConfBlock.Data, entries.DevInfoBlock.Data);
        }

        /// <summary>
        /// Decodes the records block data (none when null) with the configuration block (the
        /// device information block is not needed for the records). False, with ErrorReports,
        /// when something is wrong.
        /// </summary>
        public bool Decode(byte[] data, byte[] confData, byte[] infoData)
        {
            ErrorReports.Clear();
            RecordData = null;
            RecordDataDevice device = DecodeDevice(confData);
            if (device == null)
                return false;
            data = data ?? new byte[0];
            int size = 4 + 4 * device.Channels.Count;
            if (data.Length > 0 && (data.Length < HeaderLength || (data.Length - HeaderLength) % size != 0))
            {
                Report(ErrorCodes.dataDamaged, data.Length + " bytes are no header of " + HeaderLength + " bytes and records of " + size);
                return false;
            }
            for (int at = HeaderLength; at + size <= data.Length; at += size)
            {
                DateTime time = deviceEpoch.AddSeconds(BitConverter.ToInt32(data, at));
                for (int c = 0; c < device.Channels.Count; c++)
                    device.Channels[c].Records.Add(new RecordDataItem(time, BitConverter.ToSingle(data, at + 4 + 4 * c)));
            }
            Complete(device);
            RecordData = new RecordData(device);
            return ErrorReports.Count == 0;
        }

        /// <summary>
        /// The errors of the last decoding as text.
        /// </summary>
        public string ErrorReportsToString()
        {
            return string.Join("; ", ErrorReports);
        }

        /// <summary>
        /// The device and its channels (without records) from the configuration block; null, with
        /// the error reported, when it does not decode.
        /// </summary>
        protected abstract RecordDataDevice DecodeDevice(byte[] confData);

        /// <summary>
        /// Completes the decoded records (the family's computed channels).
        /// </summary>
        protected virtual void Complete(RecordDataDevice device)
        {
        }

        /// <summary>
        /// Adds an error.
        /// </summary>
        protected void Report(ErrorCodes code, string message)
        {
            ErrorReports.Add(new ErrorReport { ErrorCode = code, Message = message });
        }

        /// <summary>
        /// The device that conf describes, without channels; null, with the builder's error
        /// reported, when conf did not decode.
        /// </summary>
        protected RecordDataDevice Device(Configuration.Types.Configuration conf, bool isDecoded, ConfigurationBuilderError error)
        {
            if (isDecoded)
                return new RecordDataDevice { SerialNumber = conf.SerialNumber.ToBCDInt(), Description = conf.DeviceDescription };
            Report(ErrorCodes.confNotDecoded, error.ToString());
            return null;
        }

        /// <summary>
        /// Adds a channel for each of quantities computed from the temperature (°C) and relative
        /// humidity (%) channels, at a pressure of 1013.25 hPa; then shows the temperatures (the
        /// dew point too) in unit. Without a temperature nothing changes, without a humidity
        /// nothing is computed.
        /// </summary>
        protected static void Compute(RecordDataDevice device, RecordDataChannel temperature, RecordDataChannel humidity,
            IEnumerable<ComputedQuantitiesEnum> quantities, TemperatureUnitEnum unit)
        {
            if (temperature == null)
                return;
            var temperatures = new List<RecordDataChannel> { temperature };
            foreach (ComputedQuantitiesEnum quantity in humidity == null || quantities == null ? Enumerable.Empty<ComputedQuantitiesEnum>() : quantities.Distinct())
            {
                var channel = new RecordDataChannel(quantity.ToString(), computedUnits[(int)quantity]);
                for (int i = 0; i < temperature.Records.Count; i++)
                    channel.Records.Add(new RecordDataItem(temperature.Records[i].Time, Compute(quantity, temperature.Records[i].Value, humidity.Records[i].Value)));
                device.Channels.Add(channel);
                if (quantity == ComputedQuantitiesEnum.DewPoint)
                    temperatures.Add(channel);
            }
            if (unit != TemperatureUnitEnum.Fahrenheit)
                return;
            foreach (RecordDataChannel channel in temperatures)
            {
                channel.Records.ForEach(r => r.Value = r.Value * 9 / 5 + 32);
                channel.Unit = "°F";
            }
        }

        private static double Compute(ComputedQuantitiesEnum quantity, double t, double rh)
        {
            double e = rh / 100 * 6.112 * Math.Exp(17.62 * t / (243.12 + t));   // water vapour pressure, hPa
            double x = 0.622 * e / (standardPressure - e);                        // mixing ratio, kg/kg
            switch (quantity)
            {
                case ComputedQuantitiesEnum.DewPoint:
                    double g = Math.Log(e / 6.112);
                    return 243.12 * g / (17.62 - g);
                case ComputedQuantitiesEnum.AbsoluteHumidity:
                    return 216.7 * e / (273.15 + t);
                case ComputedQuantitiesEnum.SpecificHumidity:
                    return 1000 * x / (1 + x);
                case ComputedQuantitiesEnum.MixRatio:
                    return 1000 * x;
                case ComputedQuantitiesEnum.SpecificEnthalpy:
                    return 1.006 * t + x * (2501 + 1.86 * t);
                default:
                    return t + 0.5555 * (e - 10);
            }
        }
        #endregion
    }
}
