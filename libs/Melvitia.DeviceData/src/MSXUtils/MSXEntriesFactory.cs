using System;
using System.IO;
using System.Text;
using Melvitia.Types;
using Melvitia.Types.Companies;

namespace Melvitia.MSXUtils
{
    /// <summary>
    /// Makes the blocks of MSX entries.
    /// </summary>
    public static class MSXEntriesFactory
    {
        #region Methods
        /// <summary>
        /// The record information block (version 1): the firmware's four bytes, the time
        /// (DateTime.ToBinary, 8 bytes), the program (4 bytes) and the user's note in UTF-8.
        /// </summary>
        public static byte[] GetRawDataForRecInfoBlock(FirmwareMelvitiaType fw, DateTime time, ProgramID programId, string userInfo)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(fw.Data);
                writer.Write(time.ToBinary());
                writer.Write((int)programId);
                writer.Write(Encoding.UTF8.GetBytes(userInfo ?? string.Empty));
                writer.Flush();
                return stream.ToArray();
            }
        }
        #endregion
    }
}
