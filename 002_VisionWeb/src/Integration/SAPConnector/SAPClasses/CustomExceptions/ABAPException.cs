using System;

namespace Vision.Web.Integration.SAPConnector.SAPClasses.CustomExceptions
{
    /// <summary>
    /// An ABAP exception raised by a SAP function.
    /// </summary>
    public class ABAPException : Exception
    {
        /// <summary>
        /// An exception of the key with the message and the connector's exception.
        /// </summary>
        public ABAPException(string key, string message, Exception innerException) : base(message, innerException)
        {
            Key = key;
        }

        /// <summary>
        /// The ABAP exception's key.
        /// </summary>
        public string Key { get; }
    }
}
