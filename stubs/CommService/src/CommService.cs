// Stand-in for the communication service (a Windows service that talks to the devices over
// USB, serial lines and Ethernet): it runs the operations of its contract on simulated devices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.CommService.Stub
{
    /// <summary>
    /// The service: each operation runs on its own background thread under its ticket, in ten
    /// steps that report progress; it can be cancelled between steps, fails once it runs past its
    /// timeout, and fails with the service's error for a device that is unknown or does not
    /// answer.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class CommService : ICommService
    {
        #region Constants
        /// <summary>
        /// Steps of every operation.
        /// </summary>
        public const int Steps = 10;
        #endregion

        #region Variables
        private readonly List<SimulatedDevice> devices;
        private readonly int stepMilliseconds;
        private readonly Dictionary<Guid, RunningOp> ops = new Dictionary<Guid, RunningOp>();
        #endregion

        #region Constructors
        /// <summary>
        /// A service with the given devices, whose operation steps take stepMilliseconds each.
        /// </summary>
        public CommService(IEnumerable<SimulatedDevice> devices, int stepMilliseconds)
        {
            this.devices = devices.ToList();
            this.stepMilliseconds = stepMilliseconds;
        }
        #endregion

        #region Methods
        /// <inheritdoc/>
        public Guid StartOp(DeviceIdent deviceIdent, OpType opType, OpRequestData requestData, int timeout)
        {
            var op = new RunningOp { Ticket = Guid.NewGuid(), Deadline = DateTime.Now.AddSeconds(timeout) };
            lock (ops)
            {
                ops.Add(op.Ticket, op);
            }
            new Thread(() => Run(op, deviceIdent, opType, requestData, timeout)) { IsBackground = true }.Start();
            return op.Ticket;
        }

        /// <inheritdoc/>
        public OpResult GetOpResult(Guid ticket)
        {
            RunningOp op = Find(ticket);
            lock (op)
            {
                return new OpResult { State = op.State, ProgressPercent = op.ProgressPercent, ResponseData = op.ResponseData, Error = op.Error };
            }
        }

        /// <summary>
        /// Cancels the operation with the ticket (a fault for an unknown ticket); an editing
        /// session it opened on its device ends.
        /// </summary>
        public void CancelOp(Guid ticket)
        {
            RunningOp op = Find(ticket);
            op.CancelRequested = true;
            op.Device?.EndEditing(ticket);
        }

        /// <summary>
        /// The ports of the devices on serial lines.
        /// </summary>
        public string[] GetSerialPort()
        {
            return devices.Select(d => d.ConnIdent).OfType<ConnectionIdentSerial>().Select(c => c.ComPort).Distinct().OrderBy(p => p).ToArray();
        }

        /// <summary>
        /// The devices on USB.
        /// </summary>
        public DeviceIdent[] GetUSBDevices()
        {
            return devices.Where(d => d.ConnIdent is ConnectionIdentUSB)
                .Select(d => new DeviceIdent(d.DevType, d.ConnIdent, d.SerialNumber)).ToArray();
        }

        private RunningOp Find(Guid ticket)
        {
            lock (ops)
            {
                RunningOp op;
                if (!ops.TryGetValue(ticket, out op))
                {
                    throw new FaultException("Unknown ticket " + ticket + ".");
                }
                return op;
            }
        }

        private void Run(RunningOp op, DeviceIdent deviceIdent, OpType opType, OpRequestData requestData, int timeout)
        {
            try
            {
                SimulatedDevice device = FindDevice(deviceIdent, requestData);
                op.Device = device;
                for (int step = 1; step <= Steps; step++)
                {
                    Thread.Sleep(stepMilliseconds);
                    if (op.CancelRequested)
                    {
                        op.End(OpStateEnum.Cancelled, null, null);
                        return;
                    }
                    if (DateTime.Now > op.Deadline)
                    {
                        throw new TimeoutException("The operation " + opType + " timed out after " + timeout + " s.");
                    }
                    op.ProgressPercent = step * 100 / Steps;
                }
                op.End(OpStateEnum.Done, device.Execute(opType, requestData, op.Ticket), null);
            }
            catch (Exception ex)
            {
                op.End(OpStateEnum.Failed, null, ex.Message);
            }
        }

        /// <summary>
        /// The device the ident names, checked as the service checks it at the start of
        /// communication.
        /// </summary>
        private SimulatedDevice FindDevice(DeviceIdent deviceIdent, OpRequestData requestData)
        {
            SimulatedDevice device = devices.FirstOrDefault(d => d.DevType == deviceIdent.DevType && d.ConnIdent.EqualsConn(deviceIdent.ConnIdent));
            if (device == null)
            {
                throw new InvalidOperationException("No " + deviceIdent.DevType + " is known at " + deviceIdent.ConnIdent + ".");
            }
            if (!device.IsOnline)
            {
                throw new TimeoutException("The " + deviceIdent.DevType + " at " + deviceIdent.ConnIdent + " does not answer.");
            }
            bool skipCheck = requestData != null && requestData.StartCommSNCheckSkipRequested;
            if (!skipCheck && deviceIdent.SerialNumber.HasValue && deviceIdent.SerialNumber.Value != device.SerialNumber)
            {
                throw new InvalidOperationException("The device at " + deviceIdent.ConnIdent + " has the serial number " + device.SerialNumber + ", not " + deviceIdent.SerialNumber + ".");
            }
            return device;
        }
        #endregion

        /// <summary>
        /// An operation under its ticket.
        /// </summary>
        private class RunningOp
        {
            public Guid Ticket;
            public DateTime Deadline;
            public volatile SimulatedDevice Device;
            public volatile bool CancelRequested;
            public OpStateEnum State = OpStateEnum.Running;
            public int ProgressPercent;
            public OpResponseData ResponseData;
            public string Error;

            /// <summary>
            /// Ends the operation in state with its response data or error.
            /// </summary>
            public void End(OpStateEnum state, OpResponseData responseData, string error)
            {
                lock (this)
                {
                    State = state;
                    ResponseData = responseData;
                    Error = error;
                    if (state == OpStateEnum.Done)
                    {
                        ProgressPercent = 100;
                    }
                }
            }
        }
    }
}
