namespace Vision.Web.Integration.SAPConnector.SAPClasses.VOs
{
    /// <summary>
    /// A parameter of a SAP function.
    /// </summary>
    public class FunctionParameter
    {
        /// <summary>
        /// The parameter's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Which way the parameter carries its value.
        /// </summary>
        public Direction Direction { get; set; }

        /// <summary>
        /// Whether the parameter may be left out.
        /// </summary>
        public bool Optional { get; set; }

        /// <summary>
        /// The value taken when the parameter is left out.
        /// </summary>
        public string DefatultValue { get; set; }

        /// <summary>
        /// The RfcDataType name of the parameter, such as "CHAR", "STRUCTURE" or "TABLE".
        /// </summary>
        public string SAPType { get; set; }

        /// <summary>
        /// The parameter's type as a tree: its .NET type and, for a structure or table, its fields.
        /// </summary>
        public SAPStructure TypeDefinition { get; set; }
    }
}
