using System.Collections.Generic;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    /// <summary>
    /// Makes, opens and closes connections to SAP instances.
    /// </summary>
    public interface IConnectionProvider
    {
        /// <summary>
        /// A connection to the destination the configuration describes (NAME, ASHOST, CLIENT, USER, ...).
        /// </summary>
        SapConnection GetConnection(Dictionary<string, string> configuration);

        /// <summary>
        /// Opens the connection.
        /// </summary>
        void OpenConnection(SapConnection connection);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        void DisposeConnection(SapConnection connection);

        /// <summary>
        /// Unregisters the destination configuration from the connector.
        /// </summary>
        void DisposeDestinationConfiguration();

        /// <summary>
        /// The configuration as the dictionary GetConnection takes.
        /// </summary>
        Dictionary<string, string> GetConfigurationDictionary(ConfigurationConector configuration);
    }
}
