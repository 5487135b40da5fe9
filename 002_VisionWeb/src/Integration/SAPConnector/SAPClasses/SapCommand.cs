using Prirenor.UtilCommon;
using Vision.Web.Integration.SAPConnector.SAPClasses.CustomExceptions;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    using System;

    using SAP.Middleware.Connector;

    /// <summary>
    /// A SAP-specific implementation of the Command object used for executing
    /// BAPIs, remote-enabled functions, etc. on a specified SAP instance. Because
    /// of the way the SAP .NET Connector works, it is not recommended to explicitly
    /// execute any functions on this class except for query functions. When the
    /// command with its parameters is added to a Transaction object, and the
    /// Tansaction commited, the functions are then executed in the order they were
    /// placed in the Transaction.
    /// </summary>
    public class SapCommand : ISapCommand
    {
        #region Properties

        /// <summary>
        /// Get repository from connection.
        /// </summary>
        public RfcRepository Repository
        {
            // Throws instead of returning null, so any repository lookup through a command that
            // has no connection fails with NSAPConnectorException.
            get
            {
                if (this.Connection == null)
                    throw new NSAPConnectorException("Connection is not set.");

                // Each read goes back to the connection's destination, and nothing is cached on
                // the command.
                return this.Connection.Destination.Repository;
            }
        }

        /// <summary>
        /// Gets or sets the text command to run against the SAP instance. This is
        /// the BAPI/RFC function to be executed.
        /// </summary>
        public string CommandText { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SapConnection"/> used by this instance
        /// of the <see cref="SapCommand"/>.
        /// </summary>
        public SapConnection Connection { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SapTransaction"/> containing the
        /// <see cref="SapCommand"/>  in the underlying connection.
        /// </summary>
        public SapTransaction Transaction { get; set; }

        /// <summary>
        /// Gets <see cref="SapParameterCollection"/> for this <see cref="SapCommand"/>.
        /// </summary>
        public SapParameterCollection Parameters { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SapCommand" /> class.
        /// </summary>
        public SapCommand()
        {
            // Every constructor chains here, so Parameters is never null after construction unless
            // it is later set to null.
            this.Parameters = new SapParameterCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SapCommand" /> class.
        /// </summary>
        /// <param name="cmdText">Command text.</param>
        public SapCommand(string cmdText)
            : this()
        {
            // This is checked only at construction. The CommandText setter accepts null or empty,
            // which is why ExecuteRfc checks it again before running.
            if (string.IsNullOrEmpty(cmdText))
            {
                throw new ArgumentException("Command text cannot be null or empty.");
            }

            this.CommandText = cmdText;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SapCommand" /> class.
        /// </summary>
        /// <param name="cmdText">Command text.</param>
        /// <param name="connection">The <see cref="SapConnection"/> connection to use
        /// for this <see cref="SapCommand"/> instance.</param>
        public SapCommand(string cmdText, SapConnection connection)
            : this(cmdText)
        {
            // This overload requires a connection. The default constructor leaves it null, and
            // Repository then throws on first use.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.Connection = connection;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SapCommand" /> class.
        /// </summary>
        /// <param name="cmdText">Command text.</param>
        /// <param name="connection">The <see cref="SapConnection"/> connection to use
        /// for this <see cref="SapCommand"/> instance.</param>
        /// <param name="transaction">The <see cref="SapTransaction"/> transaction to use
        /// for this <see cref="SapCommand"/> instance.</param>
        public SapCommand(string cmdText, SapConnection connection, SapTransaction transaction)
            : this(cmdText, connection)
        {
            // Transaction is optional in the shorter overloads. ExecuteRfc adds the function to a
            // transaction only when one is set.
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }

            this.Transaction = transaction;
        }

        #endregion
    }
}
