/*
 * Round-trips one set of downloaded ULogger records through an .msx file.
 * MsxHelper.DataMemoryToMsxEntries turns the data memory, configuration bytes and device info into
 * entries placed in a new temporary folder. MSXStorage.SaveToFile writes those entries, and
 * MSXStorage.LoadFromFile reads them back by the file name they carry. The test then checks that
 * each block and header field comes back unchanged.
 */
using System;
using System.IO;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.MSXUtils;
using Melvitia.Types;
using Melvitia.Types.Companies;
using Xunit;

namespace MelvitiaTurtle.Tests.DeviceData
{
    public class MSXStorageTests
    {
        [Fact]
        public void DownloadedRecordsSavedToAFileLoadBackTheSame()
        {
            // A folder named by a fresh GUID keeps test runs apart, and the finally block removes
            // it with all its contents even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var records = new ULoggerReadDataMemoryResponseData
                {
                    Data = new byte[] { 1, 2, 3, 250 },
                    ReadConfDataULogger = new ULoggerReadConfResponseData { ConfData = new byte[] { 7, 8 }, DeviceInfoData = new byte[] { 3, 4, 5 } }
                };
                MSXEntries saved = MsxHelper.DataMemoryToMsxEntries(DevType.ULogger, new FirmwareMelvitiaType(3, 1, 0, 2), records,
                    folder, "PC", ProgramID.Turtle, "note");
                MSXStorage.SaveToFile(saved);

                MSXStorage.LoadFromFile(saved.FileName, out MSXEntries loaded);

                // The file name is made inside the folder given to DataMemoryToMsxEntries, so its
                // directory must be that folder.
                Assert.Equal(folder, Path.GetDirectoryName(loaded.FileName));
                Assert.Equal(DevType.ULogger, loaded.DevType);
                Assert.Equal("PC", loaded.PcInfo);
                Assert.Equal(records.Data, loaded.DevDataBlock.Data);
                Assert.Equal(records.ReadConfDataULogger.ConfData, loaded.DevConfBlock.Data);
                Assert.Equal(records.ReadConfDataULogger.DeviceInfoData, loaded.DevInfoBlock.Data);
                // RecInfoBlock is not built from the input records, so it is compared with what
                // the saved entries held.
                Assert.Equal(saved.RecInfoBlock.Data, loaded.RecInfoBlock.Data);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
