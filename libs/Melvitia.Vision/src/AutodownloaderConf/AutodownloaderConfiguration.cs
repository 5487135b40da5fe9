using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Melvitia.AutodownloaderConf
{
    /// <summary>
    /// Settings of the autodownloader: the devices whose records it downloads. Kept as an XML
    /// file.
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
        #endregion

        #region Constructors
        /// <summary>
        /// A configuration without devices.
        /// </summary>
        public AutodownloaderConfiguration()
        {
            DeviceConfs = new List<DeviceConf>();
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
        /// Gives what a loaded file left out its default: the device list becomes empty.
        /// </summary>
        public void SetAllNotAssignedToDefault()
        {
            if (DeviceConfs == null)
                DeviceConfs = new List<DeviceConf>();
        }
        #endregion
    }
}
