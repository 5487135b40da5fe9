/*
 * Tests the ULogger configuration builder and .msx files of ULogger entries. NewConfiguration
 * builds a two-channel configuration that several tests reuse. The encode-then-decode test covers
 * modem, terminal, screen and alarm time settings. The failure tests show which decode errors
 * leave the description empty and which still let it decode. Two tests go through MSXStorage: one
 * checks that the first 0x200 bytes of a device image survive when an edited configuration is
 * encoded into a copy of it, and the other saves a service block and loads it back as
 * MSXEntriesULogger.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.MSXUtils;
using Melvitia.MSXUtils.ULogger;
using Melvitia.Types;
using Xunit;
using static Melvitia.Configuration.Builder.ULogger.ConfigurationBuilderULogger;

namespace MelvitiaTurtle.Tests.DeviceData
{
    public class ULoggerTests
    {
        /// <summary>
        /// Decoding with this firmware makes the result report IsFwLess114 as true.
        /// </summary>
        private static readonly FirmwareMelvitiaType Fw113 = new FirmwareMelvitiaType(1, 13, 2, 1);

        private static ConfigurationULogger NewConfiguration(int serialNumber)
        {
            var conf = new ConfigurationULogger { Kind = 128, DeviceDescription = "Cold room 2", BatteryType = ULoggerBatteryTypeEnum.externalSupply, RecordInterval = 300 };
            // The serial number is written at offset 0 of the serial bytes, and ToBCDInt reads it
            // back.
            ConfigurationMemory.SetSerialNumber(conf.SerialNumber.Data, 0, serialNumber);
            // The first channel has alarms enabled with limits 4.5 and 19.25; the second channel
            // sets only its type.
            conf.Channels.Add(new ChannelULogger(conf) { Type = ChannelTypeEnum.current420mAInput3, AlarmEnabled = true, AlarmLow = 4.5f, AlarmHigh = 19.25f });
            conf.Channels.Add(new ChannelULogger(conf) { Type = ChannelTypeEnum.co2 });
            return conf;
        }

        [Fact]
        public void NonDefaultConfigurationSurvivesEncodeThenDecode()
        {
            ConfigurationULogger conf = NewConfiguration(12345678);
            conf.Modem.APN = "apn.example";
            conf.Modem.SIMPin = "1234";
            conf.Modem.SMSSendingMaxPerDay = 42;
            conf.Modem.UseSIM = true;
            conf.Modem.AlarmSMSRepeating = false;
            conf.Terminal.KeypadEnabled = false;
            conf.Terminal.LCDIntensity = (LCDIntensityEnum)3;
            var screen = new DeviceScreen(conf);
            screen.LineBottom.ChannelID = 1;
            conf.Terminal.ScreenPreferences.Add(screen);
            conf.AlarmTimeRestriction.Enabled = true;
            conf.AlarmTimeRestriction.DailyTimeFrom = TimeSpan.FromHours(7.5);
            // The factory defaults encode into a larger image whose e-mail area (the first 512 bytes) stays.
            byte[] memory = new byte[256 * 256 + 512];
            // The marker byte at index 5 lets the check below confirm that Encode left that area
            // as it was.
            memory[5] = 0xAB;
            var builder = new ConfigurationBuilderULogger(null, ConfId_WhoEncodedEnum.Configurator);

            Assert.True(builder.Encode(conf, ref memory, 0, out _));
            // IsEditMode is set to false before the decode and must still be false after it.
            var decoded = new ConfigurationULogger { IsEditMode = false };
            Assert.True(builder.Decode(memory, 0, decoded, Fw113, out ConfigurationBuilderError error));

            // Decode returned true with an empty error list; the error has to be cast to the
            // ULogger type to read Errors.
            Assert.Empty(((ConfigurationBuilderULoggerError)error).Errors);
            Assert.Equal(0xAB, memory[5]);
            Assert.Equal(12345678, decoded.SerialNumber.ToBCDInt());
            Assert.Equal(128, decoded.Kind);
            Assert.Equal("Cold room 2", decoded.DeviceDescription);
            Assert.Equal(ULoggerBatteryTypeEnum.externalSupply, decoded.BatteryType);
            Assert.Equal(300, decoded.RecordInterval);
            Assert.Equal(new[] { ChannelTypeEnum.current420mAInput3, ChannelTypeEnum.co2 }, decoded.Channels.Select(c => c.Type).ToArray());
            Assert.True(decoded.Channels[0].AlarmEnabled);
            Assert.Equal(19.25f, decoded.Channels[0].AlarmHigh);
            // A value tuple compares all five modem settings in one assertion.
            Assert.Equal(("apn.example", "1234", 42, true, false),
                (decoded.Modem.APN, decoded.Modem.SIMPin, decoded.Modem.SMSSendingMaxPerDay, decoded.Modem.UseSIM, decoded.Modem.AlarmSMSRepeating));
            Assert.False(decoded.Terminal.KeypadEnabled);
            Assert.Equal(3, (int)decoded.Terminal.LCDIntensity);
            Assert.Equal(1, decoded.Terminal.ScreenPreferences.Single().LineBottom.ChannelID);
            Assert.True(decoded.AlarmTimeRestriction.Enabled);
            Assert.Equal(TimeSpan.FromHours(7.5), decoded.AlarmTimeRestriction.DailyTimeFrom);
            Assert.True(decoded.IsFwLess114);
            Assert.False(decoded.IsEditMode);
        }

        [Fact]
        public void WrongMemoryGivesTheBuildersError()
        {
            var builder = new ConfigurationBuilderULogger(null, ConfId_WhoEncodedEnum.Device);
            byte[] memory = null;
            Assert.True(builder.Encode(NewConfiguration(17960011), ref memory, 0, out _));
            var conf = new ConfigurationULogger();

            // One byte below ConfLength fails with MemoryTooShort, which is the error's ToString.
            Assert.False(builder.Decode(memory.Take(ConfLength - 1).ToArray(), 0, conf, Fw113, out ConfigurationBuilderError shortError));
            Assert.Equal("MemoryTooShort", shortError.ToString());
            // A full-length image of 0xFF bytes fails the serial number check, and the description
            // comes back empty.
            byte[] erased = Enumerable.Repeat((byte)0xFF, ConfLength).ToArray();
            Assert.False(builder.Decode(erased, 0, conf, Fw113, out ConfigurationBuilderError serialError));
            Assert.Equal("InvalidSerialNumber", serialError.ToString());
            Assert.Equal("", conf.DeviceDescription);

            // An unknown battery type (at 0x248) is among the errors the factory defaults put up with:
            // the rest decodes.
            memory[0x248] = 0x77;
            // Decode returns false with UnknowBatteryType, yet the same object now gets the
            // description, which the serial failure above left empty.
            Assert.False(builder.Decode(memory, 0, conf, Fw113, out ConfigurationBuilderError batteryError));
            Assert.Equal("UnknowBatteryType", batteryError.ToString());
            Assert.Equal("Cold room 2", conf.DeviceDescription);
        }

        /// <summary>
        /// A configuration saved to a file, encoded as ULoggerViewModel encodes it (into a copy of
        /// the memory read from the device), keeps the device's e-mail area (0x000-0x1FF).
        /// </summary>
        [Fact]
        public void ConfigurationSavedToAFileKeepsTheDevicesEmailArea()
        {
            var builder = new ConfigurationBuilderULogger(null, ConfId_WhoEncodedEnum.Device);
            byte[] read = null;
            Assert.True(builder.Encode(NewConfiguration(17960011), ref read, 0, out _));
            // The text written at 0x40 lies in the area that the later encode must keep.
            Encoding.ASCII.GetBytes("smtp.example.com").CopyTo(read, 0x40);
            ConfigurationULogger edited = NewConfiguration(17960011);
            edited.DeviceDescription = "Cold room 3";
            string file = Path.GetTempFileName();
            try
            {
                // Encoding into a clone leaves read unchanged, so its first 0x200 bytes can be
                // compared afterwards.
                byte[] data = (byte[])read.Clone();
                Assert.True(new ConfigurationBuilderULogger(null, ConfId_WhoEncodedEnum.Configurator).Encode(edited, ref data, 0, out _));
                // The entries hold only the configuration block and are saved to the temporary
                // file.
                MSXStorage.SaveToFile(new MSXEntriesULogger(file, "PC") { DevConfBlock = new MSXBlock(1, data) });

                MSXStorage.LoadFromFile(file, out MSXEntries loaded);

                byte[] saved = loaded.DevConfBlock.Data;
                // The first 0x200 bytes of the saved block match those read, including the text at
                // 0x40.
                Assert.Equal(read.Take(0x200), saved.Take(0x200));
                var decoded = new ConfigurationULogger();
                Assert.True(builder.Decode(saved, 0, decoded, Fw113, out _));
                // The new description decodes, so the edit was written outside the kept area.
                Assert.Equal("Cold room 3", decoded.DeviceDescription);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DiagnosticFileLoadsBackWithItsLogBlocks()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Entries holding only a service block can still be saved and loaded.
                var saved = new MSXEntriesULogger(file, "PC") { DevServiceBlock = new MSXBlock(1, new byte[] { 0x4D, 1 }) };
                MSXStorage.SaveToFile(saved);

                MSXStorage.LoadFromFile(file, out MSXEntries loaded);

                // LoadFromFile chooses the ULogger entries type from the file, and DevType comes
                // back as ULogger.
                var uLogger = Assert.IsType<MSXEntriesULogger>(loaded);
                Assert.Equal(DevType.ULogger, uLogger.DevType);
                Assert.Equal(new byte[] { 0x4D, 1 }, uLogger.DevServiceBlock.Data);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
