using System.IO;
using System.Xml.Serialization;

namespace Melvitia.MSXUtils
{
    /// <summary>
    /// Saves and loads MSX files (the entries as XML).
    /// </summary>
    public static class MSXStorage
    {
        #region Variables
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(MSXEntries));
        #endregion

        #region Methods
        /// <summary>
        /// Loads the file at path; the entries' FileName is path.
        /// </summary>
        public static void LoadFromFile(string path, out MSXEntries entries)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                entries = (MSXEntries)serializer.Deserialize(stream);
            }
            entries.FileName = path;
        }

        /// <summary>
        /// Saves the entries to their FileName, replacing a file there.
        /// </summary>
        public static void SaveToFile(MSXEntries entries)
        {
            using (FileStream stream = File.Create(entries.FileName))
            {
                serializer.Serialize(stream, entries);
            }
        }
        #endregion
    }
}
