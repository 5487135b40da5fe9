/*
 * Downloads records from StandInService running a SimulatedDevice, saves them to an .msx file,
 * loads the file back and decodes it with the codec that Codec.Create chooses for the device type.
 * SaveAndLoad is the shared path for this, and it is internal so other tests can use it.
 * AssertWave checks the decoded values against a sine wave with a 600-second period, counted from
 * a fixed epoch. Each test disposes its service through a using block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommService.Stub;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder.RSLogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.RSLogger;
using Melvitia.RecordCodecs.ULogger;
using Melvitia.Types;
using Melvitia.Types.Companies;
using MelvitiaTurtle.Tests.CommService;
using Xunit;

namespace MelvitiaTurtle.Tests.DeviceData
{
    /// <summary>
    /// Records downloaded from the stand-in service, saved as an .msx file, loaded and decoded by
    /// the family's codec.
    /// </summary>
    public class RecordCodecTests
    {
        /// <summary>
        /// AssertWave measures record times in seconds from this epoch when it computes the phase
        /// of the wave.
        /// </summary>
        private static readonly DateTime epoch = new DateTime(2000, 1, 1);

        internal static MSXEntries SaveAndLoad(StandInService service, DeviceIdent device)
        {
            // DownloadRecords takes no request data; casting the result to IRecordsResponseData
            // lets one helper serve every device family tested here.
            var records = (IRecordsResponseData)service.Run(device, OpType.DownloadRecords, null);
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            MSXEntries saved = MsxHelper.DataMemoryToMsxEntries(device.DevType, new FirmwareMelvitiaType(), records, folder, "PC", ProgramID.Turtle, "");
            MSXStorage.SaveToFile(saved);
            MSXStorage.LoadFromFile(saved.FileName, out MSXEntries loaded);
            // The folder is deleted once the file is loaded, because the loaded entries hold their
            // blocks in memory and the tests read them afterwards.
            Directory.Delete(folder, true);
            return loaded;
        }

        /// <summary>
        /// Fails unless each record's value is the stand-in's wave at the record's time (within
        /// the second the time is cut to).
        /// </summary>
        private static void AssertWave(List<RecordDataItem> records, double mean, double amplitude, double phase, Func<double, double> unit)
        {
            foreach (RecordDataItem record in records)
            {
                // Example: for a record 150 s after the epoch with phase 0, sin(2π·150/600) = 1,
                // so the expected value is mean + amplitude.
                double s = (record.Time - epoch).TotalSeconds;
                // unit maps the expected value into the decoded unit before the comparison; for
                // Fahrenheit, 20 becomes 20·9/5+32 = 68. The difference must stay within ±0.06.
                Assert.InRange(record.Value - unit(mean + amplitude * Math.Sin(2 * Math.PI * s / 600 + phase)), -0.06, 0.06);
            }
        }

        [Fact]
        public void ULoggerRecordsDecodeAsTheStandInMadeThemAndADamagedBlockIsReported()
        {
            var connection = new ConnectionIdentTCPIP { Address = "ulogger.test", Port = 10001 };
            using (var service = new StandInService(new SimulatedDevice(DevType.ULogger, connection, 17960011, true)))
            {
                MSXEntries entries = SaveAndLoad(service, new DeviceIdent(DevType.ULogger, connection, 17960011));
                byte[] data = entries.DevDataBlock.Data;
                Codec codec = Codec.Create(entries);
                Assert.IsType<CodecULogger>(codec);
                // ErrorReportsToString is passed as the assertion message, so a failed decode
                // shows its reports.
                Assert.True(codec.Decode(), codec.ErrorReportsToString());

                RecordDataDevice device = Assert.Single(codec.RecordData.Devices);
                Assert.Equal(17960011, device.SerialNumber);
                Assert.Equal(3, device.Channels.Count);
                List<RecordDataItem> records = device.Channels[0].Records;
                // Each ULogger record takes 16 bytes of the data block, so a block of 16·N bytes
                // gives N records on channel 0.
                Assert.Equal(data.Length / 16, records.Count);
                // At least 1440 records at the 60-second step checked next add up to a full day.
                Assert.True(records.Count >= 1440);
                // Zip pairs each record with the one after it, and every such gap must be exactly
                // 60 seconds.
                Assert.All(records.Skip(1).Zip(records, (next, record) => next.Time - record.Time), step => Assert.Equal(TimeSpan.FromSeconds(60), step));
                // MinDateTime and MaxDateTime equal the first and last record times, so the
                // records are in time order.
                Assert.Equal(records[0].Time, codec.RecordData.MinDateTime);
                Assert.Equal(records.Last().Time, codec.RecordData.MaxDateTime);
                AssertWave(records, 21.5, 3, 0, v => v);

                // The data block is cut one byte short, and the same codec decodes again from the
                // changed entries; it now reports a single dataDamaged error.
                entries.DevDataBlock.Data = data.Take(data.Length - 1).ToArray();
                Assert.False(codec.Decode());
                Assert.Equal(ErrorCodes.dataDamaged, Assert.Single(codec.ErrorReports).ErrorCode);
            }
        }

        [Fact]
        public void RSLoggerRecordsDecodeInTheSetTemperatureUnitWithTheDewPoint()
        {
            var connection = new ConnectionIdentTCPIP { Address = "rslogger.test", Port = 10001 };
            var ident = new DeviceIdent(DevType.RSLogger, connection, 17960004);
            using (var service = new StandInService(new SimulatedDevice(DevType.RSLogger, connection, 17960004, true)))
            {
                var builder = new ConfigurationBuilderRSLogger();
                var conf = new ConfigurationRSLogger();
                // The configuration read from the service is decoded first, so that only
                // RecordInterval differs when it is written back.
                builder.Decode(((RSLoggerReadConfResponseData)service.Run(ident, OpType.ReadConfiguration, new RSLoggerReadConfRequestData())).ConfData, 0, conf, out var error);
                // The sleep after the write must let at least two records build up at this
                // interval, as the count check below requires.
                conf.RecordInterval = 1;
                byte[] confData = null;
                // confData is null, so Encode allocates a new image rather than writing over the
                // one it read.
                builder.Encode(conf, ref confData, 0, out error);
                service.Run(ident, OpType.WriteConfiguration, new RSLoggerWriteConfRequestData { ConfData = confData });
                Thread.Sleep(2200);

                MSXEntries entries = SaveAndLoad(service, ident);
                var codec = (CodecRSLogger)Codec.Create(entries);
                // The settings go on the codec before Decode runs, because they decide the units
                // and add the computed channel.
                codec.TempUnitAndCompQuantitySettings = new TempUnitAndCompQuantitySettings
                {
                    TemperatureUnit = TemperatureUnitEnum.Fahrenheit,
                    ComputedQuantities = new List<ComputedQuantitiesEnum> { ComputedQuantitiesEnum.DewPoint }
                };
                Assert.True(codec.Decode(), codec.ErrorReportsToString());

                List<RecordDataChannel> channels = codec.RecordData.Devices[0].Channels;
                // Temperature and dew point come out in °F and humidity in %; the dew point is the
                // third channel.
                Assert.Equal(new[] { "°F", "%", "°F" }, channels.Select(c => c.Unit));
                Assert.Equal("DewPoint", channels[2].Name);
                // Each RSLogger record takes 12 bytes after the first 24 bytes of the data block.
                Assert.Equal((entries.DevDataBlock.Data.Length - 24) / 12, channels[0].Records.Count);
                Assert.True(channels[0].Records.Count >= 2);
                // The temperature wave has mean 20 and amplitude 3, converted to Fahrenheit; the
                // humidity wave has mean 22 and a phase of 1 radian.
                AssertWave(channels[0].Records, 20, 3, 0, v => v * 9 / 5 + 32);
                AssertWave(channels[1].Records, 22, 3, 1, v => v);
                // For each record pair, temperature minus dew point, both in °F, must lie between
                // 1 and 100.
                Assert.All(channels[2].Records.Zip(channels[0].Records, (dew, t) => t.Value - dew.Value), d => Assert.InRange(d, 1, 100));
            }
        }

        // The multilogger's ping (its serial number and firmware) and its records saved and decoded with its channels.
        [Fact]
        public void MultiloggerAnswersItsPingAndItsRecordsDecodeWithItsChannels()
        {
            var connection = new ConnectionIdentTCPIP { Address = "multilogger.test", Port = 10001 };
            var ident = new DeviceIdent(DevType.Multilogger, connection, 17960002);
            using (var service = new StandInService(new SimulatedDevice(DevType.Multilogger, connection, 17960002, true)))
            {
                // Ping takes no request data and answers with the serial number and four firmware
                // bytes.
                var ping = (MultiloggerPingResponseData)service.Run(ident, OpType.Ping, null);
                Assert.Equal(17960002, ping.SerialNumber);
                Assert.Equal(new byte[] { 2, 10, 1, 3 }, ping.FW);

                Codec codec = Codec.Create(SaveAndLoad(service, ident));
                Assert.True(codec.Decode(), codec.ErrorReportsToString());
                // The decoded device has these three channels, in this order.
                Assert.Equal(new[] { "Temperature", "Humidity", "Current" }, codec.RecordData.Devices[0].Channels.Select(c => c.Name));
            }
        }
    }
}
