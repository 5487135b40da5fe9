namespace Melvitia.Configuration.Types.LoraSensor
{
    /// <summary>
    /// Configuration of a LoRa sensor: a radio sensor that sends its measured values with the
    /// number of its configuration.
    /// </summary>
    public class ConfigurationLoraSensor : ConfigurationWithConfNumber
    {
        #region Variables
        private bool msgSendingEnabled;
        #endregion

        #region Properties
        /// <summary>
        /// True while the sensor sends its messages over the radio.
        /// </summary>
        public bool MsgSendingEnabled
        {
            get { return msgSendingEnabled; }
            set
            {
                if (msgSendingEnabled == value)
                {
                    return;
                }
                msgSendingEnabled = value;
                OnPropertyChanged("MsgSendingEnabled");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A sensor that sends its messages and has no description.
        /// </summary>
        public ConfigurationLoraSensor()
        {
            DeviceDescription = "";
            msgSendingEnabled = true;
        }
        #endregion
    }
}
