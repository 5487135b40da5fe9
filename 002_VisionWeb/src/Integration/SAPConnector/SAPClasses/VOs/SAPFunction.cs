using System.Collections.Generic;

namespace Vision.Web.Integration.SAPConnector.SAPClasses.VOs
{
    /// <summary>
    /// A SAP function: its parameters and the ABAP exceptions it can raise.
    /// </summary>
    public class SAPFunction
    {
        /// <summary>
        /// The function's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// What the function does.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The parameters, in metadata order.
        /// </summary>
        public List<FunctionParameter> Elements { get; set; }

        /// <summary>
        /// The ABAP exceptions.
        /// </summary>
        public List<SAP_BAPI_Exception> Exceptions { get; set; }
    }
}
