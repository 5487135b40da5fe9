using Melvitia.Types;

namespace Melvitia.MSXUtils.ULogger
{
    /// <summary>
    /// The content of a ULogger's MSX file: beside the memories of every device, the RAM of its
    /// microcontroller and its logs (operating log, service log, JSON buffer), as a diagnostic
    /// file holds them.
    /// </summary>
    public class MSXEntriesULogger : MSXEntries
    {
        #region Properties
        /// <summary>
        /// The RAM of the device's microcontroller.
        /// </summary>
        public MSXBlock DevRamBlock { get; set; }

        /// <summary>
        /// The operating log.
        /// </summary>
        public MSXBlock DevOperatingAreaBlock { get; set; }

        /// <summary>
        /// The service log, as the caller keeps it (a diagnostic file keeps it scrambled).
        /// </summary>
        public MSXBlock DevServiceBlock { get; set; }

        /// <summary>
        /// The buffer of the JSON messages the device sends.
        /// </summary>
        public MSXBlock DevJSONBufferBlock { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Empty entries, filled when a file is loaded.
        /// </summary>
        public MSXEntriesULogger()
        {
            DevType = DevType.ULogger;
            DevRamBlock = new MSXBlock();
            DevOperatingAreaBlock = new MSXBlock();
            DevServiceBlock = new MSXBlock();
            DevJSONBufferBlock = new MSXBlock();
        }

        /// <summary>
        /// Empty entries of a ULogger for the file fileName, saved on the computer pcInfo
        /// describes.
        /// </summary>
        public MSXEntriesULogger(string fileName, string pcInfo) : this()
        {
            FileName = fileName;
            PcInfo = pcInfo;
        }
        #endregion
    }
}
