using Prirenor.DA.Defs;

namespace Prirenor.DA
{
    /// <summary>
    /// How to reach a database: its engine and connection string.
    /// </summary>
    public class CConfiguration
    {
        #region Constructors
        /// <summary>
        /// A configuration for the engine and connection string.
        /// </summary>
        public CConfiguration(EProviderType providerType, string connectionString)
        {
            ProviderType = providerType;
            ConnectionString = connectionString;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The database engine.
        /// </summary>
        public EProviderType ProviderType { get; }

        /// <summary>
        /// The connection string.
        /// </summary>
        public string ConnectionString { get; }
        #endregion
    }
}
