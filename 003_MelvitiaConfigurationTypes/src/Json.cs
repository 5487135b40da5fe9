namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// The modem's GPRS data settings (UModem.Gprs).
    /// </summary>
    public class Json : OnConfigurationModelBase
    {
        #region Constructors
        public Json(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
        }
        #endregion
    }
}
