namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// One recipient of the modem's SMS messages.
    /// </summary>
    public class MsgRecipient : OnConfigurationModelBase
    {
        #region Constructors
        public MsgRecipient(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
        }
        #endregion
    }
}
