namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// The modem's keep-alive SMS settings.
    /// </summary>
    public class KeepAliveSMS : OnConfigurationModelBase
    {
        #region Constructors
        public KeepAliveSMS(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
        }
        #endregion
    }
}
