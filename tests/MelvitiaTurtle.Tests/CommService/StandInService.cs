using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommService.Stub;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace MelvitiaTurtle.Tests.CommService
{
    /// <summary>
    /// The stand-in service with the given devices, hosted here on a free localhost port, and a
    /// CommServiceClient to it.
    /// </summary>
    public sealed class StandInService : IDisposable
    {
        private readonly CommServiceHost host;

        public CommServiceClient Client { get; }

        public StandInService(params SimulatedDevice[] devices)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string address = "net.tcp://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/CommService";
            listener.Stop();
            host = new CommServiceHost(address, devices, 5);
            Client = new CommServiceClient(CommServiceHost.CreateBinding(), new EndpointAddress(address));
        }

        /// <summary>
        /// Runs the operation to its end and returns its response data; fails unless it is done.
        /// </summary>
        public OpResponseData Run(DeviceIdent device, OpType opType, OpRequestData requestData)
        {
            Guid ticket = Client.StartOp(device, opType, requestData, 30);
            var watch = Stopwatch.StartNew();
            OpResult result;
            while ((result = Client.GetOpResult(ticket)).State == OpStateEnum.Running && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                Thread.Sleep(10);
            }
            Xunit.Assert.True(result.State == OpStateEnum.Done, opType + ": " + result.State + " " + result.Error);
            return result.ResponseData;
        }

        public void Dispose()
        {
            Client.Abort();
            host.Dispose();
        }
    }
}
