/*
 * Hosts a CommServiceHost on a free localhost port with one simulated multilogger, one RS logger
 * and one Commeter, and drives them through CommServiceClient. Run starts an operation on the
 * device of a given type, keeps its ticket in lastTicket and polls until the result leaves
 * Running. The tests decode what is read with the matching configuration builder, change a field,
 * encode it back into the read bytes, write it, and read again to check the change and the
 * configuration number. The multilogger tests also show that its write succeeds only inside an
 * editing session, and that probe calibration is read and written through the multilogger.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommService.Stub;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder.Commeter;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Builder.RSLogger;
using Melvitia.Configuration.Types.Commeter;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Configuration.Types.Sonds;
using Melvitia.ConfigurationBuilder.Sonds;
using Melvitia.Types;
using Xunit;

namespace MelvitiaTurtle.Tests.CommService
{
    /// <summary>
    /// A multilogger, an RS logger and a Commeter of the stand-in service, hosted here, read,
    /// changed and written through CommServiceClient.
    /// </summary>
    public class LoggerFamiliesServiceTests : IDisposable
    {
        private readonly CommServiceHost host;
        private readonly CommServiceClient client;
        /// <summary>
        /// Holds the ticket of the latest Run; after an editing session is started, the multilogger
        /// test uses it as the write's AncestorTicket.
        /// </summary>
        private Guid lastTicket;

        public LoggerFamiliesServiceTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string address = "net.tcp://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/CommService";
            listener.Stop();
            // Each device gets serial number 17960000 plus its type's enum value and a TCP
            // connection from Connection, the same values Run uses when it builds its idents, so
            // every Run reaches one of these devices.
            host = new CommServiceHost(address, new[] { DevType.Multilogger, DevType.RSLogger, DevType.Commeter }
                .Select(type => new SimulatedDevice(type, Connection(type), 17960000 + (int)type, true)), 10);
            // The binding settings come from CommServiceHost.CreateBinding rather than from a
            // binding built in the test.
            client = new CommServiceClient(CommServiceHost.CreateBinding(), new EndpointAddress(address));
        }

        public void Dispose()
        {
            client.Abort();
            host.Dispose();
        }

        /// <summary>
        /// The address is the type's enum name plus ".test", for example Multilogger.test, and
        /// every device uses port 10001.
        /// </summary>
        private static ConnectionIdentTCPIP Connection(DevType type)
        {
            return new ConnectionIdentTCPIP { Address = type + ".test", Port = 10001 };
        }

        /// <summary>
        /// Polls every 20 ms for at most 20 seconds and returns the last result, which is still
        /// Running if the time ran out.
        /// </summary>
        private OpResult Run(DevType type, OpType opType, OpRequestData request)
        {
            lastTicket = client.StartOp(new DeviceIdent(type, Connection(type), 17960000 + (int)type), opType, request, 30);
            var watch = Stopwatch.StartNew();
            OpResult result;
            while ((result = client.GetOpResult(lastTicket)).State == OpStateEnum.Running && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                Thread.Sleep(20);
            }
            return result;
        }

        [Fact]
        public void MultiloggerConfigurationIsWrittenInItsEditSessionAndReadBackChanged()
        {
            var pages = new MultiloggerReadConfRequestData { PagesMask = EepromSectionsEnum.section1_6.GetPageFlags() };
            var read = (MultiloggerReadConfResponseData)Run(DevType.Multilogger, OpType.ReadConfiguration, pages).ResponseData;
            var first = (MultiloggerReadConfResponseData)Run(DevType.Multilogger, OpType.ReadConfiguration,
                new MultiloggerReadConfRequestData { PagesMask = EepromSectionsEnum.page1_4.GetPageFlags() }).ResponseData;
            // The byte at 0x1000 reads 1 under the section1_6 mask and 0 under page1_4, so what a
            // read returns depends on the pages it asks for.
            Assert.Equal(new byte[] { 1, 0 }, new[] { read.Data[0x1000], first.Data[0x1000] });
            var builder = new ConfigurationBuilderMultilogger();
            var conf = new ConfigurationMultiLogger();
            Assert.True(builder.Decode(read.Data, 0, conf, EepromSectionsEnum.section1_6, out ConfigurationBuilderMultiloggerError error));
            Assert.Equal(3, conf.Channels.Count);

            conf.DeactPIN = 1234;
            byte[] data = read.Data;
            builder.Encode(conf, ref data, 0, out error);
            var write = new MultiloggerWriteConfRequestData { ConfData = data, PagesMask = pages.PagesMask };
            // Without an editing session the write fails.
            Assert.Equal(OpStateEnum.Failed, Run(DevType.Multilogger, OpType.WriteConfiguration, write).State);
            // Starting an editing session sets lastTicket to that session's ticket, and the
            // retried write names it as ancestor.
            Run(DevType.Multilogger, OpType.StartEditingConfiguration, new MultiloggerKeepEditConfFromPcModeRequestData());
            write.AncestorTicket = lastTicket;
            Assert.Equal(OpStateEnum.Done, Run(DevType.Multilogger, OpType.WriteConfiguration, write).State);

            read = (MultiloggerReadConfResponseData)Run(DevType.Multilogger, OpType.ReadConfiguration, pages).ResponseData;
            conf = new ConfigurationMultiLogger();
            builder.Decode(read.Data, 0, conf, EepromSectionsEnum.section1_6, out error);
            Assert.Equal(1234, conf.DeactPIN);
            // The failed write doesn't count: after the one successful write, both the decoded
            // conf number and the read's NConf are 1.
            Assert.Equal(new byte[] { 1, 1 }, new[] { conf.ConfNumber, read.NConf });
        }

        [Fact]
        public void ProbeCalibrationWrittenThroughTheMultiloggerReadsBackChanged()
        {
            var builder = new DigiSondConfigurationBuilder();
            // The request asks for the probe at index 0 on the multilogger.
            var probe = (MultiloggerReadEEPROMDigiSondResponseData)Run(DevType.Multilogger, OpType.ReadEEPROMDigiSond, new MultiloggerReadEEPROMDigiSondRequestData(0)).ResponseData;
            var sond = new DigiSondConfiguration();
            Assert.True(builder.Decode(probe.EEPROMDigiSondData, sond));
            sond.CalibTQ = -0.5f;
            // The block starts null and is passed by ref to EncodeCalib, and the block that comes
            // back is what gets written.
            byte[] block = null;
            builder.EncodeCalib(sond, ref block, 0);
            Assert.Equal(OpStateEnum.Done, Run(DevType.Multilogger, OpType.WriteEEPROMDigiSond, new MultiloggerWriteEEPROMDigiSondRequestData(0, block)).State);

            probe = (MultiloggerReadEEPROMDigiSondResponseData)Run(DevType.Multilogger, OpType.ReadEEPROMDigiSond, new MultiloggerReadEEPROMDigiSondRequestData(0)).ResponseData;
            sond = new DigiSondConfiguration();
            builder.Decode(probe.EEPROMDigiSondData, sond);
            // CalibTK stays at 1 while CalibTQ reads back as written.
            Assert.Equal(new[] { 1f, -0.5f }, new[] { sond.CalibTK, sond.CalibTQ });
            // No probe answers at index 1, so that read fails.
            Assert.Equal(OpStateEnum.Failed, Run(DevType.Multilogger, OpType.ReadEEPROMDigiSond, new MultiloggerReadEEPROMDigiSondRequestData(1)).State);
        }

        [Fact]
        public void RSLoggerAndCommeterConfigurationsAreWrittenAndReadBackChanged()
        {
            var rsBuilder = new ConfigurationBuilderRSLogger();
            var rsConf = new ConfigurationRSLogger();
            var rsRead = (RSLoggerReadConfResponseData)Run(DevType.RSLogger, OpType.ReadConfiguration, new RSLoggerReadConfRequestData()).ResponseData;
            Assert.True(rsBuilder.Decode(rsRead.ConfData, 0, rsConf, out ConfigurationBuilderRSLoggerError rsError));
            rsConf.Alarms[1].LimitBottom = -10;
            byte[] rsData = rsRead.ConfData;
            rsBuilder.Encode(rsConf, ref rsData, 0, out rsError);
            // Unlike the multilogger's write, the RS logger and Commeter writes give no ancestor
            // ticket; the read-back below is the only check that they took effect.
            Run(DevType.RSLogger, OpType.WriteConfiguration, new RSLoggerWriteConfRequestData { ConfData = rsData });

            var cmBuilder = new ConfigurationBuilderCommeter();
            var cmConf = new ConfigurationCommeter();
            var cmRead = (CommeterReadConfResponseData)Run(DevType.Commeter, OpType.ReadConfiguration, new CommeterReadConfRequestData()).ResponseData;
            Assert.True(cmBuilder.Decode(cmRead.ConfData, 0, cmConf, out ConfigurationBuilderCommeterError cmError));
            cmConf.RecordInterval = 600;
            byte[] cmData = cmRead.ConfData;
            cmBuilder.Encode(cmConf, ref cmData, 0, out cmError);
            Run(DevType.Commeter, OpType.WriteConfiguration, new CommeterWriteConfRequestData { ConfData = cmData });

            rsRead = (RSLoggerReadConfResponseData)Run(DevType.RSLogger, OpType.ReadConfiguration, new RSLoggerReadConfRequestData()).ResponseData;
            // New conf objects are decoded here, so the asserts check what the devices returned
            // and not the objects the test edited.
            rsBuilder.Decode(rsRead.ConfData, 0, rsConf = new ConfigurationRSLogger(), out rsError);
            cmRead = (CommeterReadConfResponseData)Run(DevType.Commeter, OpType.ReadConfiguration, new CommeterReadConfRequestData()).ResponseData;
            cmBuilder.Decode(cmRead.ConfData, 0, cmConf = new ConfigurationCommeter(), out cmError);
            Assert.Equal(-10, rsConf.Alarms[1].LimitBottom);
            Assert.Equal(600, cmConf.RecordInterval);
            // One write each brings the read's NConf and the decoded ConfNumber to 1 for both
            // devices.
            Assert.Equal(new byte[] { 1, 1, 1, 1 }, new[] { rsRead.NConf, rsConf.ConfNumber, cmRead.NConf, cmConf.ConfNumber });
        }

        [Fact]
        public void RSLoggerStatesStartAnewWhenCleared()
        {
            // ChangeOfState with no request returns the RS logger's current states, which hold two
            // min values.
            var states = (RSLoggerReadCurrentDevStatesResponseData)Run(DevType.RSLogger, OpType.ChangeOfState, null).ResponseData;
            Assert.Equal(2, states.MinValues.Length);
            Assert.Equal(OpStateEnum.Done, Run(DevType.RSLogger, OpType.ClearCounterMinMaxAndAlarmIndications, new RSLoggerClearCounterMinMaxAlarmIndicationRequestData()).State);

            states = (RSLoggerReadCurrentDevStatesResponseData)Run(DevType.RSLogger, OpType.ChangeOfState, null).ResponseData;
            Assert.Equal(0u, states.Counter);
            // After clearing, the counter is 0 and each min equals its max.
            Assert.Equal(states.MinValues, states.MaxValues);
            // The Commeter's state answer carries the serial number it was built with in the
            // constructor.
            Assert.Equal(17960000 + (int)DevType.Commeter, ((CommeterReadCurrentDevStatesResponseData)Run(DevType.Commeter, OpType.ChangeOfState, null).ResponseData).SerialNumber);
        }
    }
}
