using System;
using SAP.Middleware.Connector;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    /// <summary>
    /// A connection to the SAP instance of a destination.
    /// </summary>
    public class SapConnection : IDisposable
    {
        #region Constructors
        /// <summary>
        /// A connection to the destination of the name, which the registered configuration must know.
        /// </summary>
        public SapConnection(string destinationName)
        {
            Destination = RfcDestinationManager.GetDestination(destinationName);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The destination the connection reaches; null once disposed.
        /// </summary>
        public RfcDestination Destination { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Checks that the SAP instance answers; throws when it does not.
        /// </summary>
        public void Open()
        {
            Destination.Ping();
        }

        /// <summary>
        /// Lets the destination go.
        /// </summary>
        public void Dispose()
        {
            Destination = null;
        }
        #endregion
    }
}
