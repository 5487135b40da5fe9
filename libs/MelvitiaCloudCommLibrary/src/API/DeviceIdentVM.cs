namespace MelvitiaCloudCommLibrary.API
{
    /// <summary>
    /// A device as the cloud knows it: its series (the cloud's id of it) and its key.
    /// </summary>
    public class DeviceIdentVM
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

        #endregion
    }
}
