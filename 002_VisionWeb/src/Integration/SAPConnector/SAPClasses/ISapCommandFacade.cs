using SAP.Middleware.Connector;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    /// <summary>
    /// The single calls into the connector and the command that SapCommandLogic makes.
    /// </summary>
    public interface ISapCommandFacade
    {
        /// <summary>The metadata of the function.</summary>
        RfcFunctionMetadata GetFunctionMetadata(RfcRepository repository, string functionName);

        /// <summary>A new call of the function.</summary>
        IRfcFunction GetFunction(RfcRepository repository, string functionName);

        /// <summary>The table parameter of the call.</summary>
        IRfcTable GetTable(IRfcFunction rfcFunction, string tableName);

        /// <summary>The RfcDataType name of the field, such as "TABLE" or "STRUCTURE".</summary>
        string GetFieldDataType(IRfcStructure rfcStructure, string fieldName);

        /// <summary>The length of the field.</summary>
        int GetFieldNucLength(IRfcStructure rfcStructure, string fieldName);

        /// <summary>The command's function name.</summary>
        string GetCommandText(ISapCommand sapCommand);

        /// <summary>The command's connection.</summary>
        SapConnection GetConnection(ISapCommand sapCommand);

        /// <summary>The command's parameters.</summary>
        SapParameterCollection GetCommandParameters(ISapCommand sapCommand);

        /// <summary>The destination of the command's connection.</summary>
        RfcDestination GetDestination(ISapCommand sapCommand);
    }
}
