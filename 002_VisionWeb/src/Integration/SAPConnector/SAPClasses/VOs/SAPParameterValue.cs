namespace Vision.Web.Integration.SAPConnector.SAPClasses.VOs
{
    /// <summary>
    /// A parameter's value after a SAP function ran.
    /// </summary>
    public class SAPParameterValue
    {
        /// <summary>
        /// The parameter.
        /// </summary>
        public FunctionParameter FunctionElement { get; set; }

        /// <summary>
        /// The value: a scalar of the parameter's .NET type, or a DataTable for a structure or table.
        /// </summary>
        public object Value { get; set; }
    }
}
