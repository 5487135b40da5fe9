using Prirenor.Injection.Attributes;
using Prirenor.Metadata.Interfaces;
using Prirenor.Settings;

namespace Prirenor.Metadata
{
    /// <summary>
    /// The platform's metadata values, read from the settings.
    /// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    public class MetadataManager : IMetadataManager, IPrirenorInfoManager
    {
        #region Constants
        private const string EDITION_SETTING = "Edition";
        #endregion

        #region Methods
        /// <summary>
        /// The setting of the key; null when it has none.
        /// </summary>
        public string GetMetadataValue(string key)
        {
            return CSettingsFactory.Settings[key];
        }

        /// <summary>
        /// The Edition setting; null when it is missing.
        /// </summary>
        public string GetEdition()
        {
            return CSettingsFactory.Settings[EDITION_SETTING];
        }
        #endregion
    }
}
