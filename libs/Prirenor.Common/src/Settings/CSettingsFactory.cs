using System.Collections.Specialized;
using System.Configuration;

namespace Prirenor.Settings
{
    /// <summary>
    /// The settings of the program, read from the appSettings of its configuration.
    /// </summary>
    public static class CSettingsFactory
    {
        #region Properties
        /// <summary>
        /// The settings by key; a missing key gives null. The program may change them while it runs.
        /// </summary>
        public static NameValueCollection Settings { get; } = new NameValueCollection(ConfigurationManager.AppSettings);
        #endregion
    }
}
