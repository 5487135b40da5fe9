// Stand-in for the SAP .NET Connector: destinations, taken from the registered configuration and
// reaching the in-memory SAP system at their application server host (ASHOST).
using System;
using System.Collections.Generic;

namespace SAP.Middleware.Connector
{
    /// <summary>
    /// The logon parameters of a destination by name (ASHOST, SYSNR, CLIENT, USER, PASSWD, ...).
    /// </summary>
    public class RfcConfigParameters : Dictionary<string, string>
    {
        /// <summary>
        /// What happened to a destination's parameters.
        /// </summary>
        public enum EventType
        {
            /// <summary>The parameters were dropped.</summary>
            DELETED
        }
    }

    /// <summary>
    /// A change of a destination's parameters.
    /// </summary>
    public class RfcConfigurationEventArgs : EventArgs
    {
        #region Constructors
        /// <summary>
        /// A change of the kind to the parameters.
        /// </summary>
        public RfcConfigurationEventArgs(RfcConfigParameters.EventType changeType, RfcConfigParameters changedParameters)
        {
            ChangeType = changeType;
            ChangedParameters = changedParameters;
        }
        #endregion

        #region Properties
        /// <summary>
        /// What happened.
        /// </summary>
        public RfcConfigParameters.EventType ChangeType { get; }

        /// <summary>
        /// The parameters concerned.
        /// </summary>
        public RfcConfigParameters ChangedParameters { get; }
        #endregion
    }

    /// <summary>
    /// Gives the parameters of each destination; the program registers it with RfcDestinationManager.
    /// </summary>
    public interface IDestinationConfiguration
    {
        /// <summary>The parameters of the destination; null when it is unknown.</summary>
        RfcConfigParameters GetParameters(string destinationName);
        /// <summary>Whether the configuration raises ConfigurationChanged.</summary>
        bool ChangeEventsSupported();
        /// <summary>Raised when a destination's parameters change.</summary>
        event RfcDestinationManager.ConfigurationChangeHandler ConfigurationChanged;
    }

    /// <summary>
    /// Holds the one registered destination configuration and the destinations made from it.
    /// </summary>
    public static class RfcDestinationManager
    {
        #region Variables
        private static readonly object managerLock = new object();
        private static readonly Dictionary<string, RfcDestination> destinations = new Dictionary<string, RfcDestination>();
        private static IDestinationConfiguration configuration;
        #endregion

        /// <summary>
        /// Handles a change of a destination's parameters.
        /// </summary>
        public delegate void ConfigurationChangeHandler(string destinationName, RfcConfigurationEventArgs args);

        #region Methods
        /// <summary>
        /// Registers the configuration; only one may be registered at a time.
        /// </summary>
        public static void RegisterDestinationConfiguration(IDestinationConfiguration destinationConfiguration)
        {
            lock (managerLock)
            {
                if (configuration != null)
                    throw new InvalidOperationException("A destination configuration is already registered.");
                configuration = destinationConfiguration;
                destinations.Clear();
                if (configuration.ChangeEventsSupported())
                    configuration.ConfigurationChanged += OnConfigurationChanged;
            }
        }

        /// <summary>
        /// Unregisters the configuration and drops its destinations.
        /// </summary>
        public static void UnregisterDestinationConfiguration(IDestinationConfiguration destinationConfiguration)
        {
            lock (managerLock)
            {
                if (configuration != destinationConfiguration)
                    throw new InvalidOperationException("The configuration is not the registered one.");
                configuration.ConfigurationChanged -= OnConfigurationChanged;
                configuration = null;
                destinations.Clear();
            }
        }

        /// <summary>
        /// The destination of the name, made from the parameters the registered configuration gives.
        /// </summary>
        public static RfcDestination GetDestination(string name)
        {
            lock (managerLock)
            {
                if (configuration == null)
                    throw new InvalidOperationException("No destination configuration is registered.");

                RfcDestination destination;
                if (!destinations.TryGetValue(name, out destination))
                {
                    RfcConfigParameters parameters = configuration.GetParameters(name);
                    if (parameters == null)
                        throw new InvalidOperationException("Destination " + name + " is not configured.");
                    destination = new RfcDestination(name, parameters);
                    destinations.Add(name, destination);
                }
                return destination;
            }
        }

        private static void OnConfigurationChanged(string destinationName, RfcConfigurationEventArgs args)
        {
            lock (managerLock)
                destinations.Remove(destinationName);
        }
        #endregion
    }

    /// <summary>
    /// A SAP system reached with one set of logon parameters.
    /// </summary>
    public class RfcDestination
    {
        #region Variables
        private readonly RfcConfigParameters parameters;
        #endregion

        #region Constructors
        internal RfcDestination(string name, RfcConfigParameters parameters)
        {
            Name = name;
            this.parameters = parameters;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The destination's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The functions of the system.
        /// </summary>
        public RfcRepository Repository
        {
            get { return new RfcRepository(System); }
        }

        /// <summary>
        /// The system started at the destination's ASHOST; throws when none is.
        /// </summary>
        internal InMemorySapSystem System
        {
            get { return InMemorySapSystem.Find(Host); }
        }

        private string Host
        {
            get
            {
                string host;
                parameters.TryGetValue("ASHOST", out host);
                return host;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Checks that the system answers; throws when it does not.
        /// </summary>
        public void Ping()
        {
            InMemorySapSystem.Find(Host);
        }
        #endregion
    }

    /// <summary>
    /// The functions of a SAP system.
    /// </summary>
    public class RfcRepository
    {
        #region Variables
        private readonly InMemorySapSystem system;
        #endregion

        #region Constructors
        internal RfcRepository(InMemorySapSystem system)
        {
            this.system = system;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The metadata of the function.
        /// </summary>
        public RfcFunctionMetadata GetFunctionMetadata(string name)
        {
            return system.GetFunctionMetadata(name);
        }

        /// <summary>
        /// A new call of the function with the initial value in each parameter.
        /// </summary>
        public IRfcFunction CreateFunction(string name)
        {
            return new RfcFunction(system.GetFunctionMetadata(name));
        }
        #endregion
    }

    /// <summary>
    /// An ABAP exception raised by a function.
    /// </summary>
    public class RfcAbapException : Exception
    {
        #region Constructors
        /// <summary>
        /// An exception of the key with the message.
        /// </summary>
        public RfcAbapException(string key, string message) : base(message)
        {
            Key = key;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The exception's key.
        /// </summary>
        public string Key { get; }
        #endregion
    }
}
