using System.Data;
using System.Data.SqlClient;

namespace Prirenor.DA
{
    /// <summary>
    /// Runs commands against a SQL Server database through one connection, opened when needed.
    /// </summary>
    public class CSqlServerDataProvider : IDataProvider
    {
        #region Variables
        private readonly SqlConnection connection;
        #endregion

        #region Constructors
        /// <summary>
        /// A provider for the database of the configuration.
        /// </summary>
        public CSqlServerDataProvider(CConfiguration configuration)
        {
            connection = new SqlConnection(configuration.ConnectionString);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The rows of the query in a data set whose table has the given name; the connection is
        /// closed afterwards when closeConnection is set.
        /// </summary>
        public DataSet RunQuery(string query, string tableName, bool closeConnection)
        {
            try
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                var dataSet = new DataSet();
                using (var command = new SqlCommand(query, connection))
                using (var adapter = new SqlDataAdapter(command))
                    adapter.Fill(dataSet, tableName);
                return dataSet;
            }
            finally
            {
                if (closeConnection)
                    connection.Close();
            }
        }
        #endregion
    }
}
