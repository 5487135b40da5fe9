/*
 * Hosts a CommServiceHost over net.tcp on a free localhost port with one simulated ULogger and
 * drives it through CommServiceClient. StartOp starts each operation and returns a ticket, and
 * RunToEnd polls GetOpResult with that ticket until the operation leaves Running. The tests cover
 * an editing session whose written configuration reads back changed, cancellation, a device the
 * service doesn't know, a devices file with serial-line and USB devices, and how serial connection
 * idents group.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Stub;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Types;
using Xunit;

namespace MelvitiaTurtle.Tests.CommService
{
    /// <summary>
    /// Operations started through CommServiceClient on the stand-in service, hosted here on a free
    /// localhost port.
    /// </summary>
    public class CommServiceClientTests : IDisposable
    {
        /// <summary>
        /// The type, TCP address, port and serial number match the simulated device built in the
        /// constructor, so operations on this ident reach it.
        /// </summary>
        private static readonly DeviceIdent ULogger = new DeviceIdent(DevType.ULogger,
            new ConnectionIdentTCPIP { Address = "ulogger.test", Port = 10001 }, 17960011);

        private readonly CommServiceHost host;
        private readonly CommServiceClient client;

        public CommServiceClientTests()
        {
            // Port 0 makes the system choose a free port, and the listener is stopped at once so
            // that the host can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string address = "net.tcp://localhost:" + port + "/CommService";

            var device = new SimulatedDevice(DevType.ULogger, new ConnectionIdentTCPIP { Address = "ulogger.test", Port = 10001 }, 17960011, true);
            host = new CommServiceHost(address, new[] { device }, 20);
            client = new CommServiceClient(new NetTcpBinding(SecurityMode.None), new EndpointAddress(address));
        }

        public void Dispose()
        {
            // Abort drops the channel without a closing exchange, and it runs before the host the
            // channel talks to is disposed.
            client.Abort();
            host.Dispose();
        }

        /// <summary>
        /// Polls every 20 ms for at most 20 seconds; if the operation is still Running at the end,
        /// that Running result is returned and the caller's asserts fail on it.
        /// </summary>
        private OpResult RunToEnd(Guid ticket)
        {
            var watch = Stopwatch.StartNew();
            OpResult result = client.GetOpResult(ticket);
            while (result.State == OpStateEnum.Running && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                Thread.Sleep(20);
                result = client.GetOpResult(ticket);
            }
            return result;
        }

        [Fact]
        public void ConfigurationReadInAnEditingSessionDecodesAndItsWrittenChangeReadsBack()
        {
            var builder = new ConfigurationBuilderULogger(null, ConfigurationBuilderULogger.ConfId_WhoEncodedEnum.Configurator);
            var edit = new ULoggerKeepEditConfFromPcModeRequestData
            {
                NConf = 99,
                readConfRequestData = new ULoggerReadConfRequestData { SectionsMask = ULoggerProtocol.MemSectionsEnum.Cfg, ReadDeviceInfoData = true }
            };
            // The Cfg-section read and NConf 99 go with the request that opens the session, and
            // the returned ticket later becomes the write's AncestorTicket.
            Guid session = client.StartOp(ULogger, OpType.StartEditingConfiguration, edit, 30);
            var editing = Assert.IsType<ULoggerKeepEditConfFromPcModeResponseData>(RunToEnd(session).ResponseData);
            ULoggerReadConfResponseData read = editing.readConfResponseData;
            // The firmware info is built from four fixed bytes of the device info read in the
            // session, and both Decode overloads below need it.
            var fw = new FirmwareMelvitiaType(read.DeviceInfoData[0], read.DeviceInfoData[1], read.DeviceInfoData[237], read.DeviceInfoData[9]);
            var conf = new ConfigurationULogger();

            // This Decode overload also takes the device clock, the service clock and the
            // low-voltage flag from the session's RTC read.
            Assert.True(builder.Decode(read.ConfData, 0, conf, read.RtcBasic.DtDevice, read.RtcBasic.DtCommService, read.RtcBasic.LowVoltageDetect, fw, out _));
            Assert.Equal(17960011, conf.SerialNumber.ToBCDInt());
            conf.DeviceDescription = "Cold room";
            conf.Channels[0].AlarmHigh = 30;
            // Encode writes the changed fields into the bytes that were read, so the fields the
            // test leaves alone go back to the device as they came.
            byte[] confData = read.ConfData;
            Assert.True(builder.Encode(conf, ref confData, 0, out _));
            // AncestorTicket names the editing session, which ties the write to it.
            var write = new ULoggerWriteConfRequestData { AncestorTicket = session, ConfData = confData, SectionsMask = ULoggerProtocol.MemSectionsEnum.Cfg };
            Assert.Equal(OpStateEnum.Done, RunToEnd(client.StartOp(ULogger, OpType.WriteConfiguration, write, 30)).State);

            // A plain read with a default request after the session reaches 100 percent, and its
            // data decodes with the overload that needs only the firmware info.
            OpResult result = RunToEnd(client.StartOp(ULogger, OpType.ReadConfiguration, new ULoggerReadConfRequestData(), 30));
            Assert.Equal(100, result.ProgressPercent);
            var readBack = Assert.IsType<ULoggerReadConfResponseData>(result.ResponseData);
            var changed = new ConfigurationULogger();
            Assert.True(builder.Decode(readBack.ConfData, 0, changed, fw, out _));
            Assert.Equal("Cold room", changed.DeviceDescription);
            Assert.Equal(30, changed.Channels[0].AlarmHigh);
            // The successful write raises the configuration number by one from the value the
            // session reported.
            Assert.Equal(editing.NConf + 1, readBack.NConf);
        }

        [Fact]
        public void CancelledOperationEndsCancelled()
        {
            // Cancelling right after the start still ends in Cancelled, with no response data.
            Guid ticket = client.StartOp(ULogger, OpType.DownloadRecords, null, 30);
            client.CancelOp(ticket);

            OpResult result = RunToEnd(ticket);

            Assert.Equal(OpStateEnum.Cancelled, result.State);
            Assert.Null(result.ResponseData);
        }

        [Fact]
        public void OperationForAnUnknownDeviceFailsWithTheServiceError()
        {
            var unknown = new DeviceIdent(DevType.ULogger, new ConnectionIdentTCPIP { Address = "other.test", Port = 10001 }, null);

            OpResult result = RunToEnd(client.StartOp(unknown, OpType.Ping, null, 30));

            Assert.Equal(OpStateEnum.Failed, result.State);
            // The failure text names the device type and gives its connection as TCP:address:port.
            Assert.Contains("No ULogger is known at TCP:other.test:10001", result.Error);
        }

        /// <summary>
        /// Devices of a devices file on a serial line and on USB: the service lists the line's port
        /// and the USB device, and each answers a ping at its connection (a line's device by its
        /// address on the line).
        /// </summary>
        [Fact]
        public void DevicesOnASerialLineAndOnUsbAreListedAndAnswerAPing()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Two devices sit at addresses 1 and 2 of the same serial line and one device is
                // on USB; each line gives a type, a connection and a serial number.
                File.WriteAllLines(file, new[]
                {
                    "ULogger serial:COM7:1 17960021", "ULogger serial:COM7:2 17960022", "ULogger usb:0403:6001:MV17960023 17960023"
                });
                using (var service = new StandInService(SimulatedDevice.LoadDevicesFile(file).ToArray()))
                {
                    // COM7 is listed once even though two devices use it.
                    Assert.Equal(new[] { "COM7" }, service.Client.GetSerialPort());
                    DeviceIdent usb = Assert.Single(service.Client.GetUSBDevices());
                    // The listed USB ident gives its connection with an upper-case USB prefix,
                    // while the file writes it in lower case.
                    Assert.Equal("USB:0403:6001:MV17960023", usb.ConnectionInfo);
                    var onLine = new DeviceIdent(DevType.ULogger, new ConnectionIdentSerial { ComPort = "COM7", Address = 2 }, null);

                    // Only the port and the address identify the device on the line, so the serial
                    // number in the answer shows which of the two devices was reached.
                    var lineAnswer = (ULoggerPingResponseData)service.Run(onLine, OpType.Ping, null);
                    var usbAnswer = (ULoggerPingResponseData)service.Run(usb, OpType.Ping, null);

                    Assert.Equal(17960022, lineAnswer.SerialNumber);
                    Assert.Equal(17960023, usbAnswer.SerialNumber);
                }
            }
            finally
            {
                // Deleting in finally removes the temporary file even when an assert fails.
                File.Delete(file);
            }
        }

        /// <summary>
        /// The manager polls one group of devices a connection (GroupBy on the ident): devices at two
        /// addresses of one serial line are two groups, one address is one.
        /// </summary>
        [Fact]
        public void DevicesAtTwoAddressesOfOneLineAreTwoGroups()
        {
            var idents = new ConnectionIdent[]
            {
                new ConnectionIdentSerial { ComPort = "COM3", Address = 1 }, new ConnectionIdentSerial { ComPort = "COM3", Address = 2 },
                new ConnectionIdentSerial { ComPort = "COM3", Address = 1 }
            };

            // GroupBy keeps groups in order of first appearance and relies on the idents'
            // equality: the first and third idents share port and address and form one group of 2,
            // and the ident at address 2 forms a group of 1.
            Assert.Equal(new[] { 2, 1 }, idents.GroupBy(c => c).Select(g => g.Count()));
        }
    }
}
