namespace Melvitia.Configuration.Types.Commeter
{
    /// <summary>
    /// Configuration of a Commeter: beside what every device has, the records' interval.
    /// </summary>
    public class ConfigurationCommeter : ConfigurationWithConfNumber
    {
        #region Properties
        /// <summary>
        /// Seconds between two records.
        /// </summary>
        public int RecordInterval { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A configuration recording every minute.
        /// </summary>
        public ConfigurationCommeter()
        {
            DeviceDescription = "";
            RecordInterval = 60;
        }
        #endregion
    }
}
