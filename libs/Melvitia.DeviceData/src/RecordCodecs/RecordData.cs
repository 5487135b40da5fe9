using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// What a codec decoded from a file: the devices with their channels and records.
    /// </summary>
    public class RecordData
    {
        #region Properties
        /// <summary>
        /// The devices the records come from.
        /// </summary>
        public List<RecordDataDevice> Devices { get; }

        /// <summary>
        /// Time of the oldest record (DateTime.MinValue without records).
        /// </summary>
        public DateTime MinDateTime { get; }

        /// <summary>
        /// Time of the newest record (DateTime.MinValue without records).
        /// </summary>
        public DateTime MaxDateTime { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// The records of device.
        /// </summary>
        public RecordData(RecordDataDevice device)
        {
            Devices = new List<RecordDataDevice> { device };
            List<DateTime> times = Devices.SelectMany(d => d.Channels).SelectMany(c => c.Records).Select(r => r.Time).ToList();
            MinDateTime = times.Count == 0 ? DateTime.MinValue : times.Min();
            MaxDateTime = times.Count == 0 ? DateTime.MinValue : times.Max();
        }
        #endregion
    }

    /// <summary>
    /// A device of decoded records: its serial number, description and channels.
    /// </summary>
    public class RecordDataDevice
    {
        #region Properties
        /// <summary>
        /// Serial number of the device.
        /// </summary>
        public int SerialNumber { get; set; }

        /// <summary>
        /// Description of the device from its configuration.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The channels in the device's order, then the computed ones.
        /// </summary>
        public List<RecordDataChannel> Channels { get; } = new List<RecordDataChannel>();
        #endregion
    }

    /// <summary>
    /// A channel of decoded records: its name, unit (empty where the codec does not know it) and
    /// records, oldest first.
    /// </summary>
    public class RecordDataChannel
    {
        #region Properties
        /// <summary>
        /// Name of the channel.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Unit of the values.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// The records of the channel.
        /// </summary>
        public List<RecordDataItem> Records { get; } = new List<RecordDataItem>();
        #endregion

        #region Constructors
        /// <summary>
        /// A channel without records.
        /// </summary>
        public RecordDataChannel(string name, string unit)
        {
            Name = name;
            Unit = unit;
        }
        #endregion
    }

    /// <summary>
    /// One record of a channel: the device's time and the value.
    /// </summary>
    public class RecordDataItem
    {
        #region Properties
        /// <summary>
        /// The device's time of the record.
        /// </summary>
        public DateTime Time { get; }

        /// <summary>
        /// The value.
        /// </summary>
        public double Value { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A record of value at time.
        /// </summary>
        public RecordDataItem(DateTime time, double value)
        {
            Time = time;
            Value = value;
        }
        #endregion
    }
}
