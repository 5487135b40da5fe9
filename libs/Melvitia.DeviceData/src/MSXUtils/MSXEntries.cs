using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Melvitia.MSXUtils.ULogger;
using Melvitia.Types;

namespace Melvitia.MSXUtils
{
    /// <summary>
    /// The content of an MSX file: what a download from a device leaves (its device information,
    /// configuration and records memories), the record information and the computer it was
    /// saved on. A family's entries with more blocks derive from it and are saved and loaded as
    /// their own type.
    /// </summary>
    [XmlInclude(typeof(MSXEntriesULogger))]
    public class MSXEntries
    {
        #region Constants
        /// <summary>
        /// Extension of an MSX file.
        /// </summary>
        public const string EXTENSION = ".msx";
        #endregion

        #region Properties
        /// <summary>
        /// Full path of the file; set where the entries are made or loaded, not kept in the file.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }

        /// <summary>
        /// The computer and program that saved the file.
        /// </summary>
        public string PcInfo { get; set; }

        /// <summary>
        /// Type of the device the memories come from.
        /// </summary>
        public DevType DevType { get; set; }

        /// <summary>
        /// The device information memory.
        /// </summary>
        public MSXBlock DevInfoBlock { get; set; }

        /// <summary>
        /// The configuration memory.
        /// </summary>
        public MSXBlock DevConfBlock { get; set; }

        /// <summary>
        /// The records memory.
        /// </summary>
        public MSXBlock DevDataBlock { get; set; }

        /// <summary>
        /// Firmware, time, program and note of the saving (see MSXEntriesFactory).
        /// </summary>
        public MSXBlock RecInfoBlock { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Empty entries, filled when a file is loaded.
        /// </summary>
        public MSXEntries()
        {
            DevInfoBlock = new MSXBlock();
            DevConfBlock = new MSXBlock();
            DevDataBlock = new MSXBlock();
            RecInfoBlock = new MSXBlock();
        }

        /// <summary>
        /// Empty entries for the file fileName, saved on the computer pcInfo describes.
        /// </summary>
        public MSXEntries(string fileName, string pcInfo) : this()
        {
            FileName = fileName;
            PcInfo = pcInfo;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The device's folder in path, named by its serial number.
        /// </summary>
        public static string MakePath(string path, int serialNumber)
        {
            return MakePath(path, serialNumber.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The device's folder in path, named by index (its description or serial number).
        /// </summary>
        public static string MakePath(string path, string index)
        {
            return Path.Combine(path, index);
        }

        /// <summary>
        /// Name of a file of the device saved at time: its serial number, the time and the
        /// extension.
        /// </summary>
        public static string MakeFileName(int serialNumber, DateTime time)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1:yyyyMMdd_HHmmss}{2}", serialNumber, time, EXTENSION);
        }
        #endregion
    }
}
