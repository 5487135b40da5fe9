using System.Data;

namespace Prirenor.DA
{
    /// <summary>
    /// Runs commands against one database.
    /// </summary>
    public interface IDataProvider
    {
        /// <summary>
        /// The rows of the query in a data set whose table has the given name; the connection is
        /// closed afterwards when closeConnection is set.
        /// </summary>
        DataSet RunQuery(string query, string tableName, bool closeConnection);
    }
}
