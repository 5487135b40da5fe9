namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Base of the SOAP upload settings of a device: the server port and the sending interval.
    /// </summary>
    public abstract class Soap : OnConfigurationValidationModelBase
    {
        #region Constants
        private const string PORT = "Port";
        private const string SENDING_INTERVAL = "SendingInterval";
        #endregion

        #region Properties
        public int Port { get { return intMembers[PORT]; } set { Setter(PORT, value); } }
        public int SendingInterval { get { return intMembers[SENDING_INTERVAL]; } set { Setter(SENDING_INTERVAL, value); } }
        #endregion

        #region Constructors
        protected Soap(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            intMembers.Add(PORT, 0);
            intMembers.Add(SENDING_INTERVAL, 0);
        }
        #endregion
    }
}
