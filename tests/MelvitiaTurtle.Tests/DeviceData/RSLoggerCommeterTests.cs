/*
 * Round-trips RSLogger and Commeter configurations through their builders. For the Commeter, the
 * round trip also goes through MSX entries built from downloaded records. The RSLogger test
 * encodes into a null array, decodes into a new object and compares the changed fields. The
 * Commeter test shows that the builder's MSX overload reads both the configuration block and the
 * firmware from entries made by MsxHelper. The last test shows the two ways the RSLogger Decode
 * fails.
 */
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.Commeter;
using Melvitia.Configuration.Builder.RSLogger;
using Melvitia.Configuration.Types.Commeter;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.MSXUtils;
using Melvitia.Types;
using Melvitia.Types.Companies;
using Xunit;

namespace MelvitiaTurtle.Tests.DeviceData
{
    public class RSLoggerCommeterTests
    {
        [Fact]
        public void RSLoggerConfigurationSurvivesEncodeThenDecode()
        {
            // Alarm 1 and calibration 0 are changed alongside the header fields, so the indexed
            // sub-blocks are checked too.
            var conf = new ConfigurationRSLogger { Kind = 2, RecordInterval = 300, DeviceDescription = "Store", ConfNumber = 4 };
            ConfigurationMemory.SetSerialNumber(conf.SerialNumber.Data, 0, 17960016);
            conf.Alarms[1].Enabled = true;
            conf.Alarms[1].LimitUpper = 35.5;
            conf.ServiceCalibrations[0].ConstK = 1.25;
            // A negative ADC reference checks that the sign survives the encode and the decode.
            conf.ServiceCalibrations[0].ADCReferenceForBottomPoint = -12;

            byte[] memory = null;
            Assert.True(new ConfigurationBuilderRSLogger().Encode(conf, ref memory, 0, out ConfigurationBuilderRSLoggerError error));
            var read = new ConfigurationRSLogger();
            Assert.True(new ConfigurationBuilderRSLogger().Decode(memory, 0, read, out error));

            Assert.Equal(new object[] { 17960016, 2, 300, "Store", (byte)4 },
                new object[] { read.SerialNumber.ToBCDInt(), read.Kind, read.RecordInterval, read.DeviceDescription, read.ConfNumber });
            Assert.True(read.Alarms[1].Enabled);
            Assert.Equal(35.5, read.Alarms[1].LimitUpper);
            Assert.Equal(1.25, read.ServiceCalibrations[0].ConstK);
            Assert.Equal(-12, read.ServiceCalibrations[0].ADCReferenceForBottomPoint);
        }

        [Fact]
        public void CommeterConfigurationOfDownloadedRecordsDecodesFromTheirFile()
        {
            var conf = new ConfigurationCommeter { RecordInterval = 120, DeviceDescription = "Hall" };
            ConfigurationMemory.SetSerialNumber(conf.SerialNumber.Data, 0, 17960017);
            byte[] memory = null;
            // Encode's result is not checked here; the decode assertion below fails if the image
            // is wrong.
            new ConfigurationBuilderCommeter().Encode(conf, ref memory, 0, out ConfigurationBuilderCommeterError error);
            var records = new CommeterReadDataMemoryResponseData { Data = new byte[8], ConfData = memory, DeviceInfoData = new byte[] { 1, 2, 3, 1 } };

            // The folder is only a name here: nothing is saved, so no directory is needed. The
            // firmware has 3 as its third value, and read.Firmware.HWId must show it.
            MSXEntries msx = MsxHelper.DataMemoryToMsxEntries(DevType.Commeter, new FirmwareMelvitiaType(1, 2, 3, 1), records, "folder", "PC", ProgramID.Turtle, "");
            var read = new ConfigurationCommeter();
            Assert.True(new ConfigurationBuilderCommeter().Decode(msx, read));

            Assert.Equal(records.Data, msx.DevDataBlock.Data);
            Assert.Equal(new object[] { 17960017, 120, "Hall", (byte)3 },
                new object[] { read.SerialNumber.ToBCDInt(), read.RecordInterval, read.DeviceDescription, read.Firmware.HWId });
        }

        [Fact]
        public void WrongMemoryGivesTheBuildersError()
        {
            var builder = new ConfigurationBuilderRSLogger();

            // One byte below MemoryLength gives a single ShortMemory error.
            Assert.False(builder.Decode(new byte[ConfigurationBuilderRSLogger.MemoryLength - 1], 0, new ConfigurationRSLogger(), out ConfigurationBuilderRSLoggerError error));
            Assert.Equal(ConfigurationBlockErrorEnum.ShortMemory, Assert.Single(error.Errors));

            var erased = new byte[ConfigurationBuilderRSLogger.MemoryLength];
            // A memory of full length, all zero except 0xA0 at index 0, is long enough but fails
            // with a single InvalidSerialNumber error.
            erased[0] = 0xA0;
            Assert.False(builder.Decode(erased, 0, new ConfigurationRSLogger(), out error));
            Assert.Equal(ConfigurationBlockErrorEnum.InvalidSerialNumber, Assert.Single(error.Errors));
        }
    }
}
