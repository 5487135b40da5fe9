using System.Runtime.Serialization;

namespace Melvitia.AutodownloaderConf
{
    /// <summary>
    /// Which subfolder of the destination folder a device's files go to.
    /// </summary>
    public enum FileStorerSubfolderByEnum
    {
        SerialNumber,
        Description,
        None
    }

    /// <summary>
    /// Where the autodownloader stores the downloaded files.
    /// </summary>
    [DataContract]
    public class FileStorerConf
    {
        #region Properties
        /// <summary>
        /// The destination folder; null: the common data folder.
        /// </summary>
        [DataMember]
        public string DestFolder { get; set; }

        /// <summary>
        /// The subfolder each device's files go to.
        /// </summary>
        [DataMember]
        public FileStorerSubfolderByEnum SubfolderBy { get; set; }
        #endregion
    }
}
