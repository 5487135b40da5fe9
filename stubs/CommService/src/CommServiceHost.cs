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
            host.AddServiceEndpoint(typeof(ICommService), CreateBinding(), address);
            host.Open();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The service's binding, as the program's App.config sets it: net.tcp without security,
        /// taking messages and byte arrays of up to 64 MB (a multilogger's EEPROM alone is 64 KB).
        /// </summary>
        public static NetTcpBinding CreateBinding()
        {
            var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 67108864 };
            binding.ReaderQuotas.MaxArrayLength = 67108864;
            return binding;
        }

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
