namespace Vision.Web.Integration.SAPConnector.SAPClasses.VOs
{
    /// <summary>
    /// An ABAP exception a SAP function can raise.
    /// </summary>
    public class SAP_BAPI_Exception
    {
        /// <summary>
        /// The exception's key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// What the exception means.
        /// </summary>
        public string Documentation { get; set; }
    }
}
