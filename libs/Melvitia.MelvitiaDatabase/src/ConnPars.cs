using System;
using System.Runtime.Serialization;

namespace Melvitia.MelvitiaDatabase
{
    /// <summary>
    /// Connection parameters of the database that records are exported to; kept in the program
    /// settings and in the autodownloader's configuration (XML).
    /// </summary>
    [Serializable]
    [DataContract]
    public class ConnPars
    {
        #region Properties
        /// <summary>
        /// Kind of the database server; None exports nothing.
        /// </summary>
        [DataMember]
        public ServerTypeEnum ServerType { get; set; }

        /// <summary>
        /// The server: its host name (SQL Server: host\instance or host,port; PostgreSQL: host or host:port).
        /// </summary>
        [DataMember]
        public string Server { get; set; }

        /// <summary>
        /// Name of the database on the server.
        /// </summary>
        [DataMember]
        public string Database { get; set; }

        /// <summary>
        /// Sign in as the operating system's user (Integrated Security) instead of User and Password.
        /// </summary>
        [DataMember]
        public bool OSAuth { get; set; }

        /// <summary>
        /// Name of the database user.
        /// </summary>
        [DataMember]
        public string User { get; set; }

        /// <summary>
        /// Password of the database user.
        /// </summary>
        [DataMember]
        public string Password { get; set; }
        #endregion
    }
}
