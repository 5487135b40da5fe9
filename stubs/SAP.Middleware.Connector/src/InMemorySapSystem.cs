// Stand-in for a SAP server: an in-memory system whose functions, their metadata and what they
// compute are defined by whoever sets it up; destinations reach it by its host name (ASHOST).
using System;
using System.Collections.Generic;

namespace SAP.Middleware.Connector
{
    /// <summary>
    /// A SAP system in memory: functions by name, each with its metadata and body. A body reads the
    /// inputs from the call, writes the outputs into it, and throws RfcAbapException to raise an
    /// ABAP exception.
    /// </summary>
    public class InMemorySapSystem
    {
        #region Variables
        private static readonly object systemsLock = new object();
        private static readonly Dictionary<string, InMemorySapSystem> systems = new Dictionary<string, InMemorySapSystem>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, RfcFunctionMetadata> metadata = new Dictionary<string, RfcFunctionMetadata>();
        private readonly Dictionary<string, Action<IRfcFunction>> bodies = new Dictionary<string, Action<IRfcFunction>>();
        #endregion

        #region Constructors
        /// <summary>
        /// A system with no functions, reached at the host once started.
        /// </summary>
        public InMemorySapSystem(string host)
        {
            Host = host;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The application server host that destinations name to reach the system.
        /// </summary>
        public string Host { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Defines a function by its metadata and body.
        /// </summary>
        public void AddFunction(RfcFunctionMetadata functionMetadata, Action<IRfcFunction> body)
        {
            metadata[functionMetadata.Name] = functionMetadata;
            bodies[functionMetadata.Name] = body;
        }

        /// <summary>
        /// Makes the system answer at its host.
        /// </summary>
        public void Start()
        {
            lock (systemsLock)
                systems[Host] = this;
        }

        /// <summary>
        /// Stops the system answering at its host.
        /// </summary>
        public void Stop()
        {
            lock (systemsLock)
                systems.Remove(Host);
        }

        internal static InMemorySapSystem Find(string host)
        {
            lock (systemsLock)
            {
                InMemorySapSystem system;
                if (host == null || !systems.TryGetValue(host, out system))
                    throw new InvalidOperationException("No SAP system answers at host " + host + ".");
                return system;
            }
        }

        internal RfcFunctionMetadata GetFunctionMetadata(string name)
        {
            RfcFunctionMetadata functionMetadata;
            if (!metadata.TryGetValue(name, out functionMetadata))
                throw new InvalidOperationException("Function " + name + " does not exist in the system.");
            return functionMetadata;
        }

        internal void Run(RfcFunction function)
        {
            bodies[function.Metadata.Name](function);
        }
        #endregion
    }
}
