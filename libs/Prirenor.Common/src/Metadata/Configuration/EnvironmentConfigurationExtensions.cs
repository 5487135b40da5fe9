using System;
using Prirenor.Metadata.Configuration.Environment;
using Prirenor.Metadata.Interfaces;

namespace Prirenor.Metadata.Configuration
{
    /// <summary>
    /// Tells where the program is deployed.
    /// </summary>
    public static class EnvironmentConfigurationExtensions
    {
        #region Constants
        private const string ENVIRONMENT_METADATA_KEY = "DeploymentEnvironment";
        private const string CLOUD_EDITION = "Cloud";
        #endregion

        #region Methods
        /// <summary>
        /// The environment the DeploymentEnvironment metadata names; without it, Cloud for the cloud
        /// edition and OnPremise otherwise.
        /// </summary>
        public static EnvironmentType GetCurrentEnvironmentType(this IMetadataManager metadataManager, IPrirenorInfoManager prirenorInfoManager)
        {
            EnvironmentType environmentType;
            if (Enum.TryParse(metadataManager.GetMetadataValue(ENVIRONMENT_METADATA_KEY), true, out environmentType))
                return environmentType;
            return prirenorInfoManager.GetEdition() == CLOUD_EDITION ? EnvironmentType.Cloud : EnvironmentType.OnPremise;
        }
        #endregion
    }
}
