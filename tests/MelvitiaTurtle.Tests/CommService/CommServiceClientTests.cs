using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Stub;
using Melvitia.CommunicationLibrary.DeviceIdentification;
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
        private static readonly DeviceIdent ULogger = new DeviceIdent(DevType.ULogger,
            new ConnectionIdentTCPIP { Address = "ulogger.test", Port = 10001 }, 17960011);

        private readonly CommServiceHost host;
        private readonly CommServiceClient client;

        public CommServiceClientTests()
        {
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
            client.Abort();
            host.Dispose();
        }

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
        public void ReadConfigurationReturnsTheWrittenConfigurationAsItsTypedResponse()
        {
            var write = new ULoggerWriteConfRequestData { ConfData = new byte[] { 1, 2, 3 } };
            Assert.Equal(OpStateEnum.Done, RunToEnd(client.StartOp(ULogger, OpType.WriteConfiguration, write, 30)).State);

            OpResult read = RunToEnd(client.StartOp(ULogger, OpType.ReadConfiguration, new ULoggerReadConfRequestData(), 30));

            Assert.Equal(OpStateEnum.Done, read.State);
            Assert.Equal(100, read.ProgressPercent);
            var conf = Assert.IsType<ULoggerReadConfResponseData>(read.ResponseData);
            Assert.Equal(new byte[] { 1, 2, 3 }, conf.ConfData);
            Assert.Equal(1, conf.NConf);
        }

        [Fact]
        public void CancelledOperationEndsCancelled()
        {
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
            Assert.Contains("No ULogger is known at TCP:other.test:10001", result.Error);
        }
    }
}
