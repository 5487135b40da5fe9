using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Npgsql;

namespace Melvitia.MelvitiaDatabase
{
    /// <summary>
    /// The database of exported records that ConnPars names, on SQL Server or PostgreSQL: its
    /// check, the server's databases, and creating the database and its tables.
    /// </summary>
    public class Cdb
    {
        #region Constants
        /// <summary>
        /// Version (major, minor) of the tables this library creates and stores into.
        /// </summary>
        public static readonly int[] DBAPIVersion = { 1, 0 };

        /// <summary>
        /// The tables: {0} an id column, {1} text, {2} time, {3} a floating-point number.
        /// </summary>
        private const string TABLES =
            "CREATE TABLE dbapi_version (major INT NOT NULL, minor INT NOT NULL);" +
            "CREATE TABLE devices (id {0}, file_name {1}(260) NOT NULL, dev_type {1}(32) NOT NULL, serial_number INT NOT NULL, description {1}(255));" +
            "CREATE TABLE channels (id {0}, device_id BIGINT NOT NULL REFERENCES devices (id), name {1}(64) NOT NULL, unit {1}(16));" +
            "CREATE TABLE records (channel_id BIGINT NOT NULL REFERENCES channels (id), rec_time {2} NOT NULL, value {3} NOT NULL);";
        #endregion

        #region Properties
        /// <summary>
        /// Where the database is and how to sign in.
        /// </summary>
        public ConnPars ConnPars { get; }

        /// <summary>
        /// True on PostgreSQL, false on SQL Server.
        /// </summary>
        internal bool IsPostgreSql => ConnPars.ServerType == ServerTypeEnum.PostgreSQL;
        #endregion

        #region Constructors
        /// <summary>
        /// The database that connPars names.
        /// </summary>
        public Cdb(ConnPars connPars)
        {
            ConnPars = connPars;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Whether records can be stored: the server answers, the user signs in, the database
        /// exists and its tables, where it has them, are of DBAPIVersion.
        /// </summary>
        public CheckServiceabilityResult CheckServiceability()
        {
            if (ConnPars.ServerType == ServerTypeEnum.None)
                return CheckServiceabilityResult.ServerTypeNotSet;
            try
            {
                using (DbConnection conn = Open(false))
                {
                    int[] version = ReadVersion(conn);
                    return version == null || IsDBAPIVersion(version) ? CheckServiceabilityResult.Success : CheckServiceabilityResult.WrongDBAPIVersion;
                }
            }
            catch (PostgresException exc)
            {
                // SQLSTATE class 28: invalid authorization; 3D000: no such database.
                return exc.SqlState == "3D000" ? CheckServiceabilityResult.DatabaseNotFound
                    : exc.SqlState.StartsWith("28") ? CheckServiceabilityResult.LoginFailed : CheckServiceabilityResult.UnknownError;
            }
            catch (NpgsqlException)
            {
                return CheckServiceabilityResult.ServerNotAvailable;
            }
            catch (SqlException exc)
            {
                return exc.Number == 4060 ? CheckServiceabilityResult.DatabaseNotFound
                    : exc.Number == 18456 ? CheckServiceabilityResult.LoginFailed : CheckServiceabilityResult.ServerNotAvailable;
            }
            catch (Exception)
            {
                return CheckServiceabilityResult.UnknownError;
            }
        }

        /// <summary>
        /// Names of the databases on the server.
        /// </summary>
        public List<string> GetDatabases()
        {
            List<string> names = new List<string>();
            using (DbConnection conn = Open(true))
            using (DbCommand cmd = Command(conn, null, IsPostgreSql ? "SELECT datname FROM pg_database WHERE NOT datistemplate ORDER BY datname" : "SELECT name FROM sys.databases ORDER BY name"))
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                    names.Add(reader.GetString(0));
            }
            return names;
        }

        /// <summary>
        /// Creates the database on the server, with its tables.
        /// </summary>
        public void CreateDatabase()
        {
            string name = IsPostgreSql ? "\"" + ConnPars.Database.Replace("\"", "\"\"") + "\"" : "[" + ConnPars.Database.Replace("]", "]]") + "]";
            using (DbConnection conn = Open(true))
            using (DbCommand cmd = Command(conn, null, "CREATE DATABASE " + name))
            {
                cmd.ExecuteNonQuery();
            }
            using (DbConnection conn = Open(false))
            {
                CreateTables(conn);
            }
        }

        /// <summary>
        /// Creates the tables where the database has none; throws where they are of another version.
        /// </summary>
        internal void CreateTables(DbConnection conn)
        {
            int[] version = ReadVersion(conn);
            if (version != null)
            {
                if (!IsDBAPIVersion(version))
                    throw new InvalidOperationException(string.Format("The tables of the database are of version {0}.{1}, not {2}.{3}.", version[0], version[1], DBAPIVersion[0], DBAPIVersion[1]));
                return;
            }
            using (DbTransaction tx = conn.BeginTransaction())
            {
                string sql = IsPostgreSql ? string.Format(TABLES, "BIGSERIAL PRIMARY KEY", "VARCHAR", "TIMESTAMP", "DOUBLE PRECISION")
                    : string.Format(TABLES, "BIGINT IDENTITY PRIMARY KEY", "NVARCHAR", "DATETIME2", "FLOAT");
                using (DbCommand cmd = Command(conn, tx, sql))
                    cmd.ExecuteNonQuery();
                using (DbCommand cmd = Command(conn, tx, "INSERT INTO dbapi_version (major, minor) VALUES (@p0, @p1)", DBAPIVersion[0], DBAPIVersion[1]))
                    cmd.ExecuteNonQuery();
                tx.Commit();
            }
        }

        /// <summary>
        /// An open connection to the database, or with toServer to the server's own database.
        /// </summary>
        internal DbConnection Open(bool toServer)
        {
            DbConnection conn;
            if (IsPostgreSql)
            {
                // Nothing here runs in an ambient transaction; under Mono, enlisting left every
                // command in an open transaction block.
                NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder { Host = ConnPars.Server, Database = toServer ? "postgres" : ConnPars.Database, IntegratedSecurity = ConnPars.OSAuth, Enlist = false };
                if (!ConnPars.OSAuth)
                {
                    builder.Username = ConnPars.User;
                    builder.Password = ConnPars.Password;
                }
                conn = new NpgsqlConnection(builder.ConnectionString);
            }
            else if (ConnPars.ServerType == ServerTypeEnum.SQLServer)
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder { DataSource = ConnPars.Server ?? "", InitialCatalog = toServer ? "master" : ConnPars.Database ?? "", IntegratedSecurity = ConnPars.OSAuth };
                if (!ConnPars.OSAuth)
                {
                    builder.UserID = ConnPars.User ?? "";
                    builder.Password = ConnPars.Password ?? "";
                }
                conn = new SqlConnection(builder.ConnectionString);
            }
            else
            {
                throw new InvalidOperationException("No database server is set.");
            }
            try
            {
                conn.Open();
                return conn;
            }
            catch
            {
                conn.Dispose();
                throw;
            }
        }

        /// <summary>
        /// A command of sql in tx, its values as the parameters @p0, @p1, ...
        /// </summary>
        internal static DbCommand Command(DbConnection conn, DbTransaction tx, string sql, params object[] values)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.Transaction = tx;
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter par = cmd.CreateParameter();
                par.ParameterName = "@p" + i;
                par.Value = values[i] ?? DBNull.Value;
                cmd.Parameters.Add(par);
            }
            return cmd;
        }

        /// <summary>
        /// The version of the database's tables, null where it has none.
        /// </summary>
        private static int[] ReadVersion(DbConnection conn)
        {
            using (DbCommand cmd = Command(conn, null, "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @p0", "dbapi_version"))
            {
                if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                    return null;
            }
            using (DbCommand cmd = Command(conn, null, "SELECT major, minor FROM dbapi_version"))
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                return reader.Read() ? new[] { reader.GetInt32(0), reader.GetInt32(1) } : new[] { 0, 0 };
            }
        }

        /// <summary>
        /// True where version is DBAPIVersion.
        /// </summary>
        private static bool IsDBAPIVersion(int[] version)
        {
            return version[0] == DBAPIVersion[0] && version[1] == DBAPIVersion[1];
        }
        #endregion
    }
}
