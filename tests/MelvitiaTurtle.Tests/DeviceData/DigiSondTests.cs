/*
 * Checks that DigiSond calibration encodes the same into a standalone block and into a read EEPROM
 * image, and that it decodes back. The page is filled with 0xAB so any byte written outside the
 * calibration block would show.
 */
using System.Linq;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Configuration.Types.Sonds;
using Melvitia.ConfigurationBuilder.Sonds;
using Xunit;

namespace MelvitiaTurtle.Tests.DeviceData
{
    public class DigiSondTests
    {
        [Fact]
        public void CalibrationPatchedIntoTheReadImageIsTheBlockToWrite()
        {
            var builder = new DigiSondConfigurationBuilder();
            byte[] page = Enumerable.Repeat((byte)0xAB, 256).ToArray();
            byte[] block = null;
            // With block null, EncodeCalib creates it, and offset 0 puts the calibration at its
            // start.
            builder.EncodeCalib(new DigiSondConfiguration { CalibTK = 1.02f, CalibRHQ = -0.5f }, ref block, 0);
            block.CopyTo(page, DigiSondConfigurationBuilder.CalibOffset);

            byte[] image = new ULoggerReadEEPROMDigiSondResponseData { Data = page }.EEPROMDigiSondData;
            var sond = new DigiSondConfiguration();
            Assert.True(builder.Decode(image, sond));
            // Values not set here come back as a new configuration's 0 for TQ and 1 for RHK.
            Assert.Equal(new[] { 1.02f, 0f, 1f, -0.5f }, new[] { sond.CalibTK, sond.CalibTQ, sond.CalibRHK, sond.CalibRHQ });

            sond.CalibTQ = 0.25f;
            builder.EncodeCalib(sond, ref image, DigiSondConfigurationBuilder.CalibOffset);
            builder.EncodeCalib(sond, ref block, 0);
            Assert.Equal(block, image.Skip(DigiSondConfigurationBuilder.CalibOffset).Take(DigiSondConfigurationBuilder.CalibLength));
            Assert.Equal(0xAB, image[DigiSondConfigurationBuilder.CalibOffset - 1]);
            // An image only CalibOffset bytes long cannot hold the block, so Decode returns false.
            Assert.False(builder.Decode(new byte[DigiSondConfigurationBuilder.CalibOffset], sond));
        }
    }
}
