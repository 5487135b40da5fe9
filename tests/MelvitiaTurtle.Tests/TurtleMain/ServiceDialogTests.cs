/*
 * Runs a ULogger probe calibration from start to finish against a simulated device behind
 * StandInService. The decoded page goes through TRHAdjustmentVM, only the calibration block is
 * encoded back into the image and written, and then a second read checks the decoded coefficients.
 */
using System.Linq;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Stub;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Types.Sonds;
using Melvitia.ConfigurationBuilder.Sonds;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels;
using Melvitia.Types;
using MelvitiaTurtle.Tests.CommService;
using Xunit;

namespace MelvitiaTurtle.Tests.TurtleMain
{
    public class ServiceDialogTests
    {
        /// <summary>
        /// A ULogger probe channel's adjustment as AdjustmentVM runs it: the probe's EEPROM page
        /// read, its calibration set by two points (TRHAdjustmentVM), the block written in two
        /// halves (WriteEEPROMDigiSondProcess) and read back.
        /// </summary>
        [Fact]
        public void ULoggerProbeCalibrationByTwoPointsIsWrittenAndReadBack()
        {
            var connection = new ConnectionIdentTCPIP { Address = "ulogger.test", Port = 10001 };
            var device = new DeviceIdent(DevType.ULogger, connection, 17960011);
            var page = new ULoggerServiceReadRequestData { Address = 0x8C000000, NumPages = 1 };
            var builder = new DigiSondConfigurationBuilder();
            using (var service = new StandInService(new SimulatedDevice(DevType.ULogger, connection, 17960011, true)))
            {
                byte[] image = ((ULoggerServiceReadResponseData)service.Run(device, OpType.ServiceRead, page)).Data;
                var sond = new DigiSondConfiguration();
                // Decode returns a bool, and the test requires the page exactly as first read to
                // decode successfully.
                Assert.True(builder.Decode(image, sond));
                var adjustment = new TRHAdjustmentVM(sond) { IsAdvancedMode = true };
                adjustment.ComputeCalibrationPoints();
                // With these two outputs set, SetTempCalibrationPoints leaves CalibTK and CalibTQ
                // both at 1 after the read-back. The humidity pair, CalibRHK and CalibRHQ, reads
                // back as 1 and 0.
                adjustment.OutputTA = -29;
                adjustment.OutputTB = 81;
                adjustment.SetTempCalibrationPoints();
                // The image is passed by ref, so the block is cut from whatever array EncodeCalib
                // leaves in image.
                builder.EncodeCalib(sond, ref image, DigiSondConfigurationBuilder.CalibOffset);
                // Only the CalibLength bytes starting at CalibOffset are written back, so the rest
                // of the page is not sent.
                byte[] block = image.Skip(DigiSondConfigurationBuilder.CalibOffset).Take(DigiSondConfigurationBuilder.CalibLength).ToArray();
                // The block is written in two requests: the first 16 bytes at 0x50, and the
                // remaining bytes at 0x60, which is 16 further on.
                service.Run(device, OpType.ServiceWrite, new WriteEEPROMDigiSondRequestData(0x50, block.Take(16).ToArray()));
                service.Run(device, OpType.ServiceWrite, new WriteEEPROMDigiSondRequestData(0x60, block.Skip(16).ToArray()));

                var readBack = new DigiSondConfiguration();
                Assert.True(builder.Decode(((ULoggerServiceReadResponseData)service.Run(device, OpType.ServiceRead, page)).Data, readBack));
                Assert.Equal(new[] { 1f, 1f, 1f, 0f }, new[] { readBack.CalibTK, readBack.CalibTQ, readBack.CalibRHK, readBack.CalibRHQ });

                // Set again with the points it shows, the calibrated probe keeps its line.
                var again = new TRHAdjustmentVM(readBack) { IsAdvancedMode = true };
                again.ComputeCalibrationPoints();
                again.SetTempCalibrationPoints();
                Assert.Equal(new[] { 1f, 1f }, new[] { readBack.CalibTK, readBack.CalibTQ });
            }
        }
    }
}
