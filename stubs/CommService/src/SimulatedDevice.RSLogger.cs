// Stand-in for an RS logger: its configuration memory (0x100 bytes, laid out by
// ConfigurationBuilderRSLogger, at first a default configuration with its serial number and the
// alarm of channel 0 on between 18 and 22) and its device information (the firmware's four
// bytes). A download returns the records memory: a header of 24 bytes - for each of the two
// channels its minimum and maximum since the last clearing (Single each), the number of records
// taken since then (UInt32), the alarm indications (a byte, bit n set when channel n was outside
// the limits of its alarm since then) and three zero bytes - followed by the records as
// SimulatedDevice.Loggers.cs describes them, two values each. Clearing starts all of the header
// anew; the device's states (ChangeOfState) are what the header holds now.
using System;
using System.IO;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.Configuration.Builder.RSLogger;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Types;

namespace Melvitia.CommService.Stub
{
    public partial class SimulatedDevice
    {
        #region Variables
        private DateTime rsLoggerCleared = DateTime.MinValue;
        #endregion

        #region Methods
        /// <summary>
        /// Answers the operations of an RS logger; false for another device or operation.
        /// </summary>
        private bool ExecuteRSLogger(OpType opType, OpRequestData requestData, out OpResponseData response)
        {
            response = null;
            if (DevType != DevType.RSLogger)
            {
                return false;
            }
            if (opType == OpType.ClearCounterMinMaxAndAlarmIndications)
            {
                rsLoggerCleared = DateTime.Now;
                return true;
            }
            var defaults = new ConfigurationRSLogger { Kind = 1, DeviceDescription = "RS logger " + SerialNumber };
            defaults.Alarms[0].Enabled = true;
            defaults.Alarms[0].LimitBottom = 18;
            defaults.Alarms[0].LimitUpper = 22;
            var builder = new ConfigurationBuilderRSLogger();
            if (ExecuteBlockLogger<ConfigurationRSLogger, ConfigurationBuilderRSLoggerError, RSLoggerReadConfResponseData, RSLoggerReadDataMemoryResponseData>(
                builder, defaults, new FirmwareMelvitiaType(1, 4, 2, 1), opType, requestData,
                conf => RecordsMemory(RSLoggerHeader(conf), ConfigurationRSLogger.ChannelsCount, conf.RecordInterval), out response))
            {
                return true;
            }
            if (opType != OpType.ChangeOfState)
            {
                return false;
            }
            var current = new ConfigurationRSLogger();
            builder.Decode(confMemory, 0, current, out ConfigurationBuilderRSLoggerError error);
            response = RSLoggerStates(current);
            return true;
        }

        /// <summary>
        /// What the records' header holds now: each channel's minimum, maximum and alarm
        /// indication, and the number of records, since the last clearing.
        /// </summary>
        private RSLoggerReadCurrentDevStatesResponseData RSLoggerStates(ConfigurationRSLogger conf)
        {
            int count = ConfigurationRSLogger.ChannelsCount;
            var states = new RSLoggerReadCurrentDevStatesResponseData
            {
                SerialNumber = SerialNumber,
                MinValues = new float[count],
                MaxValues = new float[count],
                AlarmIndications = new bool[count],
                Counter = (uint)RecordTimes(rsLoggerCleared, conf.RecordInterval).Count
            };
            for (int channel = 0; channel < count; channel++)
            {
                MinMax(channel, rsLoggerCleared, conf.RecordInterval, out states.MinValues[channel], out DateTime minAt, out states.MaxValues[channel], out DateTime maxAt);
                AlarmRSLogger alarm = conf.Alarms[channel];
                states.AlarmIndications[channel] = alarm.Enabled && (states.MinValues[channel] < alarm.LimitBottom || states.MaxValues[channel] > alarm.LimitUpper);
            }
            return states;
        }

        private byte[] RSLoggerHeader(ConfigurationRSLogger conf)
        {
            RSLoggerReadCurrentDevStatesResponseData states = RSLoggerStates(conf);
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                byte alarms = 0;
                for (int channel = 0; channel < ConfigurationRSLogger.ChannelsCount; channel++)
                {
                    writer.Write(states.MinValues[channel]);
                    writer.Write(states.MaxValues[channel]);
                    alarms |= (byte)(states.AlarmIndications[channel] ? 1 << channel : 0);
                }
                writer.Write(states.Counter);
                writer.Write(alarms);
                writer.Write(new byte[3]);
                return stream.ToArray();
            }
        }
        #endregion
    }
}
