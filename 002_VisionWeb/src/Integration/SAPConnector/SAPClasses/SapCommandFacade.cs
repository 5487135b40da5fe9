/*
 * Thin pass-throughs that let SapCommandLogic use the SAP connector and ISapCommand through one
 * injectable interface: reading function metadata, creating functions, fetching tables and
 * querying field types and lengths. Each method forwards its call and returns the result with no
 * checks or caching, so a null argument fails inside the call.
 */
namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    using Prirenor.Injection.Attributes;
    using SAP.Middleware.Connector;

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.InstancePerRequest)]
    internal class SapCommandFacade : ISapCommandFacade
    {
        public RfcFunctionMetadata GetFunctionMetadata(RfcRepository repository, string functionName)
        {
            var functionMetadata = repository.GetFunctionMetadata(functionName);

            return functionMetadata;
        }

        public IRfcFunction GetFunction(RfcRepository repository, string functionName)
        {
            var rfcFunction = repository.CreateFunction(functionName);

            return rfcFunction;
        }

        public IRfcTable GetTable(IRfcFunction rfcFunction, string tableName)
        {
            var sapTable = rfcFunction.GetTable(tableName);

            return sapTable;
        }

        /// <summary>
        /// Returns the RfcDataType enum name, such as TABLE or STRUCTURE, which SapCommandLogic
        /// compares as text to choose nested-table or nested-structure handling.
        /// </summary>
        public string GetFieldDataType(IRfcStructure rfcStructure, string fieldName)
        {
            var dataType = rfcStructure[fieldName].Metadata.DataType.ToString();

            return dataType;
        }

        /// <summary>
        /// SapCommandLogic uses this length for NUM fields to pick int, long or string.
        /// </summary>
        public int GetFieldNucLength(IRfcStructure rfcStructure, string fieldName)
        {
            var nucLength = rfcStructure[fieldName].Metadata.NucLength;
            
            return nucLength;
        }

        public string GetCommandText(ISapCommand sapCommand)
        {
            return sapCommand.CommandText;
        }

        public SapConnection GetConnection(ISapCommand sapCommand)
        {
            return sapCommand.Connection;
        }

        public SapParameterCollection GetCommandParameters(ISapCommand sapCommand)
        {
            return sapCommand.Parameters;
        }

        /// <summary>
        /// Connection is not null-checked here; ExecuteRfc verifies it through GetConnection before
        /// calling this.
        /// </summary>
        public RfcDestination GetDestination(ISapCommand sapCommand)
        {
            return sapCommand.Connection.Destination;
        }
    }
}
