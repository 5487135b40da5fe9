/*
 * Stores whether device connections are controlled and how long a connection is held. The hold
 * time is kept both as a TimeSpan for code and as a tick count for XML. The XmlIgnore attributes
 * leave Ticks and IsControlledConnection as the serialized hold-time and flag values. The setters
 * of Ticks and HowLongHoldConnectionTime each update the other field, so the two forms stay equal.
 * ConnectionTimeList supplies a fixed set of choices with localized labels.
 */
using System;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    [Serializable]
    public class DeviceConnectionSettingsModel : SerializedValidationModelBase
    { 
        private bool isControlledConnection;
        private TimeSpan howLongHoldConnectionTime;

        /// <summary>
        /// Ticks use TimeSpan units of 100 nanoseconds, so a 10-second hold is stored as
        /// 100,000,000.
        /// </summary>
        private long ticks;

        /// <summary>
        /// This is the serialized form of the hold time; setting it rebuilds the TimeSpan but
        /// raises no change notification.
        /// </summary>
        public long Ticks { 
            get
            {
                return ticks;
            }
            set
            {
                ticks = value;
                howLongHoldConnectionTime = new TimeSpan(value);
            } 
        }

        /// <summary>
        /// A new dictionary is built on every read, so changes made to a returned instance are not
        /// kept. Its nine keys run from 10 to 600, each paired with a localized string.
        /// </summary>
        [XmlIgnore]
        public System.Collections.Generic.Dictionary<int, string> ConnectionTimeList
        {
            get { return new System.Collections.Generic.Dictionary<int, string>()
            {
                { 10, Main.Resources.StrLocal.FixMainTimeSec10 },
                { 20, Main.Resources.StrLocal.FixMainTimeSec20 },
                { 30, Main.Resources.StrLocal.FixMainTimeSec30 },
                { 60, Main.Resources.StrLocal.FixMainTimeMin01 },
                { 120, Main.Resources.StrLocal.FixMainTimeMin02 },
                { 180, Main.Resources.StrLocal.FixMainTimeMin03 },
                { 240, Main.Resources.StrLocal.FixMainTimeMin04 },
                { 300, Main.Resources.StrLocal.FixMainTimeMin05 },
                { 600, Main.Resources.StrLocal.FixMainTimeMin10 },
            };}
        }

        public bool IsControlledConnection 
        {
            get { return isControlledConnection; }
            set
            {
                isControlledConnection = value;
                OnPropertyChanged("IsControlledConnection");
            }
        }

        [XmlIgnore]
        public TimeSpan HowLongHoldConnectionTime
        {
            get { return howLongHoldConnectionTime; }
            set
            {
                howLongHoldConnectionTime = value;
                ticks = howLongHoldConnectionTime.Ticks;
                OnPropertyChanged("HowLongHoldConnectionTime");
            }
        }

        public DeviceConnectionSettingsModel()
        {
            this.isControlledConnection = false;
            this.howLongHoldConnectionTime = new TimeSpan(0);
            this.ticks = 0;
        }

        /// <summary>
        /// The hold time goes through HowLongHoldConnectionTime, whose setter also updates ticks,
        /// so Ticks needs no separate copy.
        /// </summary>
        public void CopyFrom(DeviceConnectionSettingsModel aFrom)
        {
            this.IsControlledConnection = aFrom.IsControlledConnection;
            this.HowLongHoldConnectionTime = aFrom.HowLongHoldConnectionTime;
        }
    }
}
