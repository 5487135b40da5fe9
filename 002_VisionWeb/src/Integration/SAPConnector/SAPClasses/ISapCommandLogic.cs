using System.Collections.Generic;
using Vision.Web.Integration.SAPConnector.SAPClasses.VOs;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    /// <summary>
    /// Reads a SAP function's metadata and runs it.
    /// </summary>
    public interface ISapCommandLogic
    {
        /// <summary>
        /// The parameters and exceptions of the command's function.
        /// </summary>
        SAPFunction GetFunctionMetadata(ISapCommand sapCommand);

        /// <summary>
        /// Runs the command's function with its parameters; gives the value of every parameter
        /// afterwards, in metadata order.
        /// </summary>
        List<SAPParameterValue> Execute(ISapCommand sapCommand);
    }
}
