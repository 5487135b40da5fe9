using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Melvitia.MelvitiaDatabase;

namespace Melvitia.AutodownloaderConf
{
    /// <summary>
    /// Settings of the autodownloader: the devices whose records it downloads, when, where the
    /// files go and the database they are exported to. Kept as an XML file.
    /// </summary>
    [DataContract]
    public class AutodownloaderConfiguration
    {
        #region Variables
        private static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(AutodownloaderConfiguration));
        #endregion

        #region Properties
        /// <summary>
        /// The devices the autodownloader downloads.
        /// </summary>
        [DataMember]
        public List<DeviceConf> DeviceConfs { get; set; }

        /// <summary>
        /// The database the downloaded records are exported to (ServerType None: none).
        /// </summary>
        [DataMember]
        public ConnPars ConnPars { get; set; }

        /// <summary>
        /// The schedule of every device that has none of its own.
        /// </summary>
        [DataMember]
        public ScheduleConf DefaultScheduleConf { get; set; }

        /// <summary>
        /// Where the downloaded files are stored.
        /// </summary>
        [DataMember]
        public FileStorerConf FileStorerConf { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A configuration without devices, its other parts the defaults.
        /// </summary>
        public AutodownloaderConfiguration()
        {
            SetAllNotAssignedToDefault();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The configuration in fileName, null when there is no such file.
        /// </summary>
        public static AutodownloaderConfiguration LoadConf(string fileName)
        {
            if (!File.Exists(fileName))
                return null;

            using (FileStream stream = File.OpenRead(fileName))
            {
                return (AutodownloaderConfiguration)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Saves the configuration to fileName, replacing a file there.
        /// </summary>
        public void SaveConf(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                serializer.WriteObject(stream, this);
            }
        }

        /// <summary>
        /// A deep copy.
        /// </summary>
        public AutodownloaderConfiguration Clone()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, this);
                stream.Position = 0;
                return (AutodownloaderConfiguration)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Gives what a loaded file left out its default: no devices, no database, the default
        /// schedule, the common data folder with a subfolder by serial number.
        /// </summary>
        public void SetAllNotAssignedToDefault()
        {
            if (DeviceConfs == null)
                DeviceConfs = new List<DeviceConf>();
            if (ConnPars == null)
                ConnPars = new ConnPars();
            if (DefaultScheduleConf == null)
                DefaultScheduleConf = new ScheduleConf();
            if (FileStorerConf == null)
                FileStorerConf = new FileStorerConf();
        }
        #endregion
    }
}
