using System.IO;
using System.Runtime.Serialization;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.AutodownloaderConf
{
    /// <summary>
    /// One device of the autodownloader and how its records are downloaded.
    /// </summary>
    [DataContract]
    public class DeviceConf
    {
        #region Properties
        /// <summary>
        /// The device.
        /// </summary>
        [DataMember]
        public DeviceIdent DevIdent { get; set; }

        /// <summary>
        /// The device's own schedule; null: the configuration's default schedule.
        /// </summary>
        [DataMember]
        public ScheduleConf ScheduleConf { get; set; }

        /// <summary>
        /// Description the user gives the downloaded records; null when the user gives none.
        /// </summary>
        [DataMember]
        public string RecordDesc { get; set; }

        /// <summary>
        /// True when the user gives the records' description.
        /// </summary>
        public bool IsRecDescByUser
        {
            get { return RecordDesc != null; }
        }

        /// <summary>
        /// True when the records are erased in the device after each download.
        /// </summary>
        [DataMember]
        public bool DeleteRecordAfterAutodownload { get; set; }

        /// <summary>
        /// True when the device needs a login.
        /// </summary>
        [DataMember]
        public bool IsSecure { get; set; }

        /// <summary>
        /// User name of the login.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Hash of the login's password.
        /// </summary>
        [DataMember]
        public byte[] Password { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The device devIdent (a copy of it) with the default download.
        /// </summary>
        public DeviceConf(DeviceIdent devIdent)
        {
            DevIdent = Copy(devIdent);
        }
        #endregion

        #region Methods
        /// <summary>
        /// A deep copy.
        /// </summary>
        public DeviceConf Clone()
        {
            return Copy(this);
        }

        private static T Copy<T>(T value)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
        #endregion
    }
}
