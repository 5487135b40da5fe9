using System;
using Prirenor.DA.Defs;

namespace Prirenor.DA
{
    /// <summary>
    /// Gives the factory of data providers.
    /// </summary>
    public static class CDataServiceFactory
    {
        #region Variables
        private static readonly CDatabaseFactory databaseFactory = new CDatabaseFactory();
        #endregion

        #region Methods
        /// <summary>
        /// The factory of data providers.
        /// </summary>
        public static CDatabaseFactory getDatabaseFactory()
        {
            return databaseFactory;
        }
        #endregion
    }

    /// <summary>
    /// Builds the data provider for a database configuration.
    /// </summary>
    public class CDatabaseFactory
    {
        #region Methods
        /// <summary>
        /// A data provider for the engine and connection string of the configuration.
        /// </summary>
        public IDataProvider createDataProvider(CConfiguration configuration)
        {
            switch (configuration.ProviderType)
            {
                case EProviderType.SqlServer:
                    return new CSqlServerDataProvider(configuration);
                default:
                    throw new NotSupportedException("No data provider for " + configuration.ProviderType + ".");
            }
        }
        #endregion
    }
}
