using System;
using System.IO;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Types;
using Melvitia.Types.Companies;

namespace Melvitia.MSXUtils
{
    /// <summary>
    /// Turns what a device sent into MSX entries.
    /// </summary>
    public static class MsxHelper
    {
        #region Methods
        /// <summary>
        /// The entries of records downloaded from a device, for a new file in the folder path;
        /// the records carry no serial number, so the file is named with 0 and the time.
        /// </summary>
        public static MSXEntries DataMemoryToMsxEntries(DevType devType, FirmwareMelvitiaType fw, IRecordsResponseData records,
            string path, string pc, ProgramID programId, string note)
        {
            DateTime now = DateTime.Now;
            MSXEntries entries = new MSXEntries(Path.Combine(path, MSXEntries.MakeFileName(0, now)), pc)
            {
                DevType = devType,
                RecInfoBlock = new MSXBlock(1, MSXEntriesFactory.GetRawDataForRecInfoBlock(fw, now, programId, note))
            };

            if (records is ReadDataMemoryResponseData memory)
            {
                entries.DevDataBlock = new MSXBlock(1, memory.Data);
                entries.DevConfBlock = new MSXBlock(1, memory.ConfData);
                entries.DevInfoBlock = new MSXBlock(1, memory.DeviceInfoData);
                return entries;
            }

            ULoggerReadDataMemoryResponseData uLogger = records as ULoggerReadDataMemoryResponseData;
            if (uLogger == null)
                throw new NotSupportedException("Records of " + records.GetType().Name + " cannot be saved.");

            entries.DevDataBlock = new MSXBlock(1, uLogger.Data);
            if (uLogger.ReadConfDataULogger != null)
            {
                entries.DevConfBlock = new MSXBlock(1, uLogger.ReadConfDataULogger.ConfData);
                entries.DevInfoBlock = new MSXBlock(1, uLogger.ReadConfDataULogger.DeviceInfoData);
            }
            return entries;
        }
        #endregion
    }
}
