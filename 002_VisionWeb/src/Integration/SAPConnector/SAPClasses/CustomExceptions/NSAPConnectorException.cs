using System;

namespace Vision.Web.Integration.SAPConnector.SAPClasses.CustomExceptions
{
    /// <summary>
    /// A command that cannot run: no function or no connection.
    /// </summary>
    public class NSAPConnectorException : Exception
    {
        /// <summary>
        /// An exception with the message.
        /// </summary>
        public NSAPConnectorException(string message) : base(message)
        {
        }
    }
}
