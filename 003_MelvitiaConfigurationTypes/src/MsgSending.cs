namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// The recipients of one kind of message, such as the system or memory alarms.
    /// </summary>
    public class MsgSending : OnConfigurationModelBase
    {
        #region Constructors
        public MsgSending(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
        }
        #endregion
    }
}
