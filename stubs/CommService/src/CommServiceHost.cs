// Stand-in for the communication service: hosts its contract over net.tcp.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml;
using Melvitia.CommService.Common;

namespace Melvitia.CommService.Stub
{
    /// <summary>
    /// Hosts the stand-in service at an address over NetTcpBinding without security.
    /// </summary>
    public class CommServiceHost : IDisposable
    {
        #region Variables
        private readonly ServiceHost host;
        #endregion

        #region Constructors
        /// <summary>
        /// Opens the service with the given devices at address (net.tcp://localhost:port/...).
        /// </summary>
        public CommServiceHost(string address, IEnumerable<SimulatedDevice> devices, int stepMilliseconds)
        {
            host = new ServiceHost(new CommService(devices, stepMilliseconds));
            // Configuration images and service logs are larger than the binding's default limits.
            var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 67108864, ReaderQuotas = XmlDictionaryReaderQuotas.Max };
            host.AddServiceEndpoint(typeof(ICommService), binding, address);
            host.Open();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Closes the service.
        /// </summary>
        public void Dispose()
        {
            host.Close();
        }
        #endregion
    }
}
