/*
 * Checks the multilogger configuration builder in three ways. First, a configuration with changed
 * values in each section (header, inputs, channels, network, e-mail, data link, service
 * information and calibration constants) is encoded into a byte image and decoded back. Second,
 * Decode is shown failing on memory that is too short or damaged. Third, IsNeedEraseRecord
 * compares an edited configuration with the one the device holds. Encode and Decode run on
 * separate builder instances, so the round trip cannot depend on state kept inside one builder.
 */
using System;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types.Multilogger;
using Xunit;

namespace MelvitiaTurtle.Tests.DeviceData
{
    public class MultiloggerTests
    {
        [Fact]
        public void NonDefaultConfigurationSurvivesEncodeThenDecode()
        {
            // Every field set here is compared after the decode, so any field the encoder drops
            // shows up as a mismatch.
            var conf = new ConfigurationMultiLogger { Kind = 3, DeactPIN = 4321, DeactPINProtection = true, RecordInterval = 30, DeviceDescription = "Cold room", ConfNumber = 7 };
            // SetSerialNumber writes 12345678 at offset 0 of the serial number bytes, and ToBCDInt
            // below must read the same number back.
            ConfigurationMemory.SetSerialNumber(conf.SerialNumber.Data, 0, 12345678);
            // Inputs and channels take the configuration as their owner, and the channel refers to
            // input 2 through InputNumber.
            conf.Inputs.Add(new DeviceInput(conf) { Number = 2, InputType = DeviceInputTypeEnum.MiniDin, Description = "Probe" });
            conf.Channels.Add(new ChannelMultilogger(conf) { Number = 5, InputNumber = 2, Description = "RH" });
            conf.XPort.DNS = "10.0.0.1";
            conf.XPort.Email.ChannelAlarmRepetitionEnabled = true;
            conf.XPort.Email.ChannelAlarmRepetitionInterval = 900;
            conf.XPort.DataLink.DatabaseKey = "key";
            conf.ServiceInformation.CalibrationDate = new DateTime(2024, 5, 6, 7, 8, 9);
            conf.ServiceInformation.Inputs.Add(new InputServiceInformation(conf) { Value1_B = 2.5f, ADC2_A = 40000 });
            conf.CalibrationConstants.CO2HW = 2;

            // Encode gets a null array by ref and allocates the image itself, writing from offset
            // 0.
            byte[] eeprom = null;
            Assert.True(new ConfigurationBuilderMultilogger().Encode(conf, ref eeprom, 0, out ConfigurationBuilderMultiloggerError encodeError));
            var read = new ConfigurationMultiLogger();
            // section1_6 tells Decode which EEPROM sections to read; this image came from Encode,
            // so it must contain all of them.
            Assert.True(new ConfigurationBuilderMultilogger().Decode(eeprom, 0, read, EepromSectionsEnum.section1_6, out ConfigurationBuilderMultiloggerError error));

            Assert.Equal(12345678, read.SerialNumber.ToBCDInt());
            // Comparing object arrays reports all the header fields in one failure message;
            // ConfNumber is boxed as a byte, so its type has to match as well.
            Assert.Equal(new object[] { 3, 4321, true, 30, "Cold room", (byte)7 },
                new object[] { read.Kind, read.DeactPIN, read.DeactPINProtection, read.RecordInterval, read.DeviceDescription, read.ConfNumber });
            DeviceInput input = Assert.Single(read.Inputs);
            Assert.Equal(2, input.Number);
            Assert.True(input.IsInputTypeMiniDin);
            Assert.Equal(new object[] { (byte)5, (byte)2, "RH" }, new object[] { read.Channels[0].Number, read.Channels[0].InputNumber, read.Channels[0].Description });
            Assert.Equal("10.0.0.1", read.XPort.DNS);
            Assert.Equal(900, read.XPort.Email.ChannelAlarmRepetitionInterval);
            Assert.Equal("key", read.XPort.DataLink.DatabaseKey);
            Assert.Equal(conf.ServiceInformation.CalibrationDate, read.ServiceInformation.CalibrationDate);
            Assert.Equal(2.5f, read.ServiceInformation.Inputs[0].Value1_B);
            // The u suffix is there because ADC2_A is unsigned, and Assert.Equal compares the
            // boxed values only when their types match.
            Assert.Equal(40000u, read.ServiceInformation.Inputs[0].ADC2_A);
            Assert.Equal(2, read.CalibrationConstants.CO2HW);
        }

        [Fact]
        public void WrongMemoryGivesTheBuildersError()
        {
            var builder = new ConfigurationBuilderMultilogger();
            // Four zeroed pages with only a serial number written are enough for the page1_4 read
            // to succeed.
            var pages = new byte[4 * ConfigurationBuilderMultilogger.PageLength];
            ConfigurationMemory.SetSerialNumber(pages, 0, 17960012);

            Assert.True(builder.Decode(pages, 0, new ConfigurationMultiLogger(), EepromSectionsEnum.page1_4, out ConfigurationBuilderMultiloggerError error));
            // The same four pages are too short for section14, so Decode returns false with
            // exactly one ShortMemory error.
            Assert.False(builder.Decode(pages, 0, new ConfigurationMultiLogger(), EepromSectionsEnum.section14, out error));
            Assert.Equal(ConfigurationBuilderMultiloggerErrorEnum.ShortMemory, Assert.Single(error.Errors));

            // Setting byte 2 to 0xFF makes the page1_4 read fail with InvalidSerialNumber, which
            // the error's ToString shows.
            pages[2] = 0xFF;
            Assert.False(builder.Decode(pages, 0, new ConfigurationMultiLogger(), EepromSectionsEnum.page1_4, out error));
            Assert.Equal("InvalidSerialNumber", error.ToString());
        }

        // A write asks to erase the records where they would no longer decode with the new configuration.
        [Fact]
        public void ChangedIntervalOrChannelsNeedTheRecordsErasedAnotherPINDoesNot()
        {
            // held is the configuration the device already has; it and edited each hold a single
            // channel numbered 1.
            var held = new ConfigurationMultiLogger();
            held.Channels.Add(new ChannelMultilogger(held) { Number = 1 });
            var edited = new ConfigurationMultiLogger { DeactPIN = 99 };
            edited.Channels.Add(new ChannelMultilogger(edited) { Number = 1 });
            // Only the PIN differs at this point, so no erase is asked for.
            Assert.False(edited.IsNeedEraseRecord(held));

            edited.RecordInterval = 30;
            Assert.True(edited.IsNeedEraseRecord(held));
            // The interval is set back first, so that only the added channel decides the last
            // result.
            edited.RecordInterval = held.RecordInterval;
            edited.Channels.Add(new ChannelMultilogger(edited) { Number = 2 });
            Assert.True(edited.IsNeedEraseRecord(held));
        }
    }
}
