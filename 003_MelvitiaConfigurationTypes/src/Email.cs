namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Base of the e-mail settings of a device: the SMTP port and whether e-mails are sent.
    /// </summary>
    public abstract class Email : OnConfigurationValidationModelBase
    {
        #region Constants
        private const string PORT = "Port";
        private const string ENABLED = "Enabled";
        #endregion

        #region Properties
        public int Port { get { return intMembers[PORT]; } set { Setter(PORT, value); } }
        public bool Enabled { get { return boolMembers[ENABLED]; } set { Setter(ENABLED, value); } }
        #endregion

        #region Constructors
        protected Email(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            intMembers.Add(PORT, 0);
            boolMembers.Add(ENABLED, false);
        }
        #endregion
    }
}
