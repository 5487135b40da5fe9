using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>
    /// Model with the necessary properties to configure device connection.
    /// </summary>
    [Serializable]
    public class DeviceConnectionSettingsModel : SerializedValidationModelBase
    {
        private Boolean isControlledConnection;
        private TimeSpan howLongHoldConnectionTime;
        /// <summary>
        /// Ticks mirrors howLongHoldConnectionTime so the hold time survives XML serialization; the
        /// TimeSpan property is XmlIgnore. For example, 10 seconds is stored as 100000000 ticks.
        /// </summary>
        private Int64 ticks;

        /// <summary>The ticks serialized value of <see cref="HowLongHoldConnectionTime"/>.</summary>
        public Int64 Ticks
        {
            get => ticks;
            // This setter is used on deserialization. It rebuilds the TimeSpan but raises no
            // PropertyChanged.
            set
            {
                ticks = value;
                howLongHoldConnectionTime = new TimeSpan(value);
            }
        }

        /// <summary>Gets the selectable elapsed time item values for HowLongHoldConnectionTime.</summary>
        /// <value>The connection time list.</value>
        [XmlIgnore]
        public Dictionary<Int32, String> ConnectionTimeList
        {
            get
            {
                return new Dictionary<Int32, String>
                {
                    { 10, StrLocal.FixMainTimeSec10 },
                    { 20, StrLocal.FixMainTimeSec20 },
                    { 30, StrLocal.FixMainTimeSec30 },
                    { 60, StrLocal.FixMainTimeMin01 },
                    { 120, StrLocal.FixMainTimeMin02 },
                    { 180, StrLocal.FixMainTimeMin03 },
                    { 240, StrLocal.FixMainTimeMin04 },
                    { 300, StrLocal.FixMainTimeMin05 },
                    { 600, StrLocal.FixMainTimeMin10 }
                };
            }
        }

        /// <summary>
        /// Enables the controlled the connection of the device.
        /// </summary>
        public Boolean IsControlledConnection
        {
            get => isControlledConnection;
            set
            {
                isControlledConnection = value;
                OnPropertyChanged(nameof(IsControlledConnection));
            }
        }

        /// <summary>
        /// For how long material will hold the connection.
        /// With 0 time never disconnect.
        /// </summary>
        [XmlIgnore]
        public TimeSpan HowLongHoldConnectionTime
        {
            get => howLongHoldConnectionTime;
            set
            {
                // Ticks is kept in step here so the value written out always matches the TimeSpan.
                howLongHoldConnectionTime = value;
                ticks = howLongHoldConnectionTime.Ticks;
                OnPropertyChanged(nameof(HowLongHoldConnectionTime));
            }
        }

        /// <summary>Initializes a new instance of the <see cref="DeviceConnectionSettingsModel"/>.</summary>
        public DeviceConnectionSettingsModel()
        {
            isControlledConnection = false;
            // A hold time of zero means the connection is never dropped.
            howLongHoldConnectionTime = new TimeSpan(0L);
            ticks = 0L;
        }

        /// <summary>Copy configuration of conection from another model.</summary>
        /// <param name="aFrom">e.g. Where copy from.</param>
        public void CopyFrom(DeviceConnectionSettingsModel aFrom)
        {
            IsControlledConnection = aFrom.IsControlledConnection;
            // Copying goes through the TimeSpan property, which also updates Ticks.
            HowLongHoldConnectionTime = aFrom.HowLongHoldConnectionTime;
        }
    }
}
