// Stand-in for what the simulated multiloggers, RS loggers and Commeters share: the values they
// measure and their records. Channel n measures a slow wave around 20 + 2n (3 up and down, a
// period of 10 minutes). Records: one at the end of each record interval since the records were
// last erased, oldest first (the newest MaxRecords are kept), each the device's time in seconds
// since 2000-01-01 (Int32) and then one value (Single) per channel; numbers little-endian.
using System;
using System.Collections.Generic;
using System.IO;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Types;
using Melvitia.Types;

namespace Melvitia.CommService.Stub
{
    public partial class SimulatedDevice
    {
        #region Constants
        /// <summary>
        /// Records a device keeps at the most.
        /// </summary>
        public const int MaxRecords = 10000;
        #endregion

        #region Variables
        private static readonly DateTime deviceEpoch = new DateTime(2000, 1, 1);
        private DateTime recordsStart = DateTime.Now;
        #endregion

        #region Methods
        private static float SimulatedValue(int channel, DateTime time)
        {
            return (float)(20 + 2 * channel + 3 * Math.Sin(2 * Math.PI * DeviceSeconds(time) / 600 + channel));
        }

        private static int DeviceSeconds(DateTime time)
        {
            return (int)(time - deviceEpoch).TotalSeconds;
        }

        /// <summary>
        /// Times of the records taken from since on (the kept ones), oldest first.
        /// </summary>
        private List<DateTime> RecordTimes(DateTime since, int interval)
        {
            interval = Math.Max(interval, 1);
            long count = (long)((DateTime.Now - recordsStart).TotalSeconds / interval);
            var times = new List<DateTime>();
            for (long k = Math.Max(1, count - MaxRecords + 1); k <= count; k++)
            {
                DateTime time = recordsStart.AddSeconds(k * interval);
                if (time >= since)
                {
                    times.Add(time);
                }
            }
            return times;
        }

        /// <summary>
        /// The records memory: header, then the records of the channels.
        /// </summary>
        private byte[] RecordsMemory(byte[] header, int channels, int interval)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(header);
                foreach (DateTime time in RecordTimes(DateTime.MinValue, interval))
                {
                    writer.Write(DeviceSeconds(time));
                    for (int channel = 0; channel < channels; channel++)
                    {
                        writer.Write(SimulatedValue(channel, time));
                    }
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The lowest and highest value of channel, and when, among its records since since and
        /// its value now.
        /// </summary>
        private void MinMax(int channel, DateTime since, int interval, out float min, out DateTime minAt, out float max, out DateTime maxAt)
        {
            minAt = maxAt = DateTime.Now;
            min = max = SimulatedValue(channel, minAt);
            foreach (DateTime time in RecordTimes(since, interval))
            {
                float value = SimulatedValue(channel, time);
                if (value < min)
                {
                    min = value;
                    minAt = time;
                }
                if (value > max)
                {
                    max = value;
                    maxAt = time;
                }
            }
        }

        /// <summary>
        /// Answers what the loggers with a one-block configuration memory (RS logger, Commeter)
        /// share: reading and writing the configuration (the device counts a written one: its
        /// number goes up and it takes the serial number the configuration holds) and downloading
        /// the records (records makes the records memory). At first the memory holds defaults
        /// and the device information the firmware.
        /// </summary>
        private bool ExecuteBlockLogger<TConf, TError, TRead, TRecords>(ConfigurationBlockBuilder<TConf, TError> builder, TConf defaults,
            FirmwareMelvitiaType firmware, OpType opType, OpRequestData requestData, Func<TConf, byte[]> records, out OpResponseData response)
            where TConf : ConfigurationWithConfNumber, new()
            where TError : ConfigurationBuilderError<ConfigurationBlockErrorEnum>, new()
            where TRead : ReadConfResponseData, new()
            where TRecords : ReadDataMemoryResponseData, new()
        {
            response = null;
            if (confMemory.Length == 0)
            {
                ConfigurationMemory.SetSerialNumber(defaults.SerialNumber.Data, 0, SerialNumber);
                builder.Encode(defaults, ref confMemory, 0, out TError error);
                deviceInfo = firmware.Data;
            }
            var conf = new TConf();
            switch (opType)
            {
                case OpType.ReadConfiguration when !(requestData is XPortReadConfRequestData):
                    response = new TRead { ConfData = Copy(confMemory), NConf = nConf };
                    return true;
                case OpType.WriteConfiguration when requestData is WriteConfRequestData write:
                    confMemory = Copy(write.ConfData);
                    nConf++;
                    if (builder.Decode(confMemory, 0, conf, out TError decodeError))
                    {
                        conf.ConfNumber = nConf;
                        builder.Encode(conf, ref confMemory, 0, out decodeError);
                        SerialNumber = conf.SerialNumber.ToBCDInt();
                    }
                    return true;
                case OpType.DownloadRecords:
                case OpType.ReadRecords:
                    builder.Decode(confMemory, 0, conf, out TError recordsError);
                    response = new TRecords { Data = records(conf), ConfData = Copy(confMemory), DeviceInfoData = Copy(deviceInfo) };
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }
}
