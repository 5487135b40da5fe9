// Stand-in for an RS logger: its configuration memory (0x100 bytes, laid out by
// ConfigurationBuilderRSLogger, at first a default configuration with its serial number and the
// alarm of channel 0 on between 18 and 22) and its device information (the firmware's four
// bytes). A download returns the records memory: a header of 24 bytes - for each of the two
// channels its minimum and maximum since the last clearing (Single each), the number of records
// taken since then (UInt32), the alarm indications (a byte, bit n set when channel n was outside
// the limits of its alarm since then) and three zero bytes - followed by the records as
// SimulatedDevice.Loggers.cs describes them, two values each. Clearing starts all of the header
// anew.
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
            return ExecuteBlockLogger<ConfigurationRSLogger, ConfigurationBuilderRSLoggerError, RSLoggerReadConfResponseData, RSLoggerReadDataMemoryResponseData>(
                new ConfigurationBuilderRSLogger(), defaults, new FirmwareMelvitiaType(1, 4, 2, 1), opType, requestData,
                conf => RecordsMemory(RSLoggerHeader(conf), ConfigurationRSLogger.ChannelsCount, conf.RecordInterval), out response);
        }

        private byte[] RSLoggerHeader(ConfigurationRSLogger conf)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                byte alarms = 0;
                for (int channel = 0; channel < ConfigurationRSLogger.ChannelsCount; channel++)
                {
                    MinMax(channel, rsLoggerCleared, conf.RecordInterval, out float min, out DateTime minAt, out float max, out DateTime maxAt);
                    writer.Write(min);
                    writer.Write(max);
                    AlarmRSLogger alarm = conf.Alarms[channel];
                    if (alarm.Enabled && (min < alarm.LimitBottom || max > alarm.LimitUpper))
                    {
                        alarms |= (byte)(1 << channel);
                    }
                }
                writer.Write((uint)RecordTimes(rsLoggerCleared, conf.RecordInterval).Count);
                writer.Write(alarms);
                writer.Write(new byte[3]);
                return stream.ToArray();
            }
        }
        #endregion
    }
}
