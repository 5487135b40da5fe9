namespace UriahCommon.VM
{
    /// <summary>
    /// A device's configuration sent to the cloud: the device (series and key) and its
    /// configuration in the cloud's form.
    /// </summary>
    public class ConfigurationTransferVM
    {
        #region Properties

        /// <summary>
        /// The cloud's id of the device's series.
        /// </summary>
        public int SerieId { get; set; }

        /// <summary>
        /// The device's key within its series.
        /// </summary>
        public string KeyIdent { get; set; }

        /// <summary>
        /// The configuration in the cloud's form.
        /// </summary>
        public object Configuration { get; set; }

        #endregion
    }
}
