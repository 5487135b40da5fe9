using System;
using System.ServiceModel;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Contract of the communication service: it runs operations on devices in the background,
    /// each under a ticket, and tells their state on request.
    /// </summary>
    [ServiceContract]
    public interface ICommService
    {
        /// <summary>
        /// Starts an operation on a device and returns its ticket. timeout is in seconds; the
        /// operation fails once it runs longer.
        /// </summary>
        [OperationContract]
        Guid StartOp(DeviceIdent deviceIdent, OpType opType, OpRequestData requestData, int timeout);

        /// <summary>
        /// State of the operation with the ticket; a fault for an unknown ticket.
        /// </summary>
        [OperationContract]
        OpResult GetOpResult(Guid ticket);

        /// <summary>
        /// Cancels the operation with the ticket; a fault for an unknown ticket.
        /// </summary>
        [OperationContract]
        void CancelOp(Guid ticket);

        /// <summary>
        /// Names of the serial ports of the service's machine.
        /// </summary>
        [OperationContract]
        string[] GetSerialPort();

        /// <summary>
        /// The devices plugged into the service's machine by USB: each one's type, USB connection
        /// and serial number.
        /// </summary>
        [OperationContract]
        DeviceIdent[] GetUSBDevices();
    }
}
