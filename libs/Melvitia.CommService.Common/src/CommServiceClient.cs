using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Client of the communication service.
    /// </summary>
    public class CommServiceClient : ClientBase<ICommService>, ICommService
    {
        #region Constructors
        /// <summary>
        /// Client of the endpoint that the caller's configuration names for the contract.
        /// </summary>
        public CommServiceClient() : base() { }

        /// <summary>
        /// Client of the service at remoteAddress over binding.
        /// </summary>
        public CommServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
        #endregion

        #region Methods
        /// <inheritdoc/>
        public Guid StartOp(DeviceIdent deviceIdent, OpType opType, OpRequestData requestData, int timeout)
        {
            return Channel.StartOp(deviceIdent, opType, requestData, timeout);
        }

        /// <inheritdoc/>
        public OpResult GetOpResult(Guid ticket)
        {
            return Channel.GetOpResult(ticket);
        }

        /// <inheritdoc/>
        public void CancelOp(Guid ticket)
        {
            Channel.CancelOp(ticket);
        }

        /// <inheritdoc/>
        public string[] GetSerialPort()
        {
            return Channel.GetSerialPort();
        }

        /// <inheritdoc/>
        public DeviceIdent[] GetUSBDevices()
        {
            return Channel.GetUSBDevices();
        }
        #endregion
    }
}
