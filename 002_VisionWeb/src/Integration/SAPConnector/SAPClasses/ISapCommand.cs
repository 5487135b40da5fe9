using SAP.Middleware.Connector;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    /// <summary>
    /// A BAPI or remote-enabled function to run on a SAP instance, with its parameters.
    /// </summary>
    public interface ISapCommand
    {
        /// <summary>
        /// The functions of the connection's destination.
        /// </summary>
        RfcRepository Repository { get; }

        /// <summary>
        /// The function to run.
        /// </summary>
        string CommandText { get; set; }

        /// <summary>
        /// The connection to the SAP instance.
        /// </summary>
        SapConnection Connection { get; set; }

        /// <summary>
        /// The transaction the function joins; null when none.
        /// </summary>
        SapTransaction Transaction { get; set; }

        /// <summary>
        /// The input values by parameter name.
        /// </summary>
        SapParameterCollection Parameters { get; set; }
    }
}
