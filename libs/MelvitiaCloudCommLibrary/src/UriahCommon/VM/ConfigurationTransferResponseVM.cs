namespace UriahCommon.VM
{
    /// <summary>
    /// The token under which the cloud holds a sent configuration until it is confirmed (the
    /// answer to the transfer and the body of its confirmation).
    /// </summary>
    public class ConfigurationTransferResponseVM
    {
        #region Properties

        /// <summary>
        /// The sent configuration's token.
        /// </summary>
        public string ConfigurationToken { get; set; }

        #endregion
    }
}
