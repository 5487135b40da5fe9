using System;
using System.Collections;

namespace Melvitia.Display.Models
{
    /// <summary>
    /// A display asks something of a device, known by its serial number.
    /// </summary>
    public class DeviceEventArgs : EventArgs
    {
        /// <summary>The device's serial number.</summary>
        public int DeviceSerialNumber { get; set; }
    }

    /// <summary>
    /// A display asks a device to clear the minimum and maximum of some of its channels.
    /// </summary>
    public class EraseMinMaxValuesEventArgs : DeviceEventArgs
    {
        /// <summary>A bit a channel, by its place in the measured data; set for the channels to clear.</summary>
        public BitArray ChannelsNumber { get; set; }
    }

    /// <summary>
    /// A multilogger's time marks of its channels' minimum and maximum came.
    /// </summary>
    public class NewMinMaxTimeMarksEventArg : DeviceEventArgs
    {
        /// <summary>
        /// For each channel the time of its minimum, then of its maximum, each in seconds since
        /// 2000-01-01 by the device's clock (32 bits), 0 while not set.
        /// </summary>
        public byte[] Data { get; set; }
    }
}
