using System.Collections.Generic;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    /// <summary>
    /// Holds the logon parameters of each SAP destination.
    /// </summary>
    public interface IDestinationParameters
    {
        /// <summary>
        /// Sets the parameters of the destination.
        /// </summary>
        void AddParameters(string destinationName, Dictionary<string, string> configParametersDict);
    }
}
