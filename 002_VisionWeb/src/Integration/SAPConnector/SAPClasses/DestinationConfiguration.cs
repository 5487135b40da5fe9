/*
 * Keeps RFC destination parameters in memory, keyed by destination name. It serves both as the
 * IDestinationParameters that ConnectionProvider fills and as the IDestinationConfiguration
 * registered with RfcDestinationManager, which asks GetParameters by name. AddParameters replaces
 * a stored entry only when its values differ, raising a DELETED change event first.
 */
using System;
using System.Collections.Generic;
using SAP.Middleware.Connector;
using Prirenor.Injection.Attributes;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
    public class DestinationConfiguration : IDestinationParameters, IDestinationConfiguration
    {
        readonly Dictionary<string, RfcConfigParameters> _destinations;
        public DestinationConfiguration()
        {
            _destinations = new Dictionary<string, RfcConfigParameters>();
        }

        /// <summary>
        /// Adds the params defined as dictionary to RFCConfigParameters and
        /// adds it to Destinations dictionary.
        /// </summary>
        /// <param name="destinationName"></param>
        /// <param name="configParametersDict"></param>
        public void AddParameters(string destinationName, Dictionary<string, string> configParametersDict)
        {
            var parameters = new RfcConfigParameters();
            foreach (var parameter in configParametersDict)
            {
                parameters.Add(parameter.Key, parameter.Value);
            }

            // When the stored set differs, the DELETED event is raised with the new parameters and
            // the old entry is removed, so the check below adds the replacement.
            if (HasDestinationChanged(destinationName, parameters))
            {
                var args = new RfcConfigurationEventArgs(RfcConfigParameters.EventType.DELETED, parameters);
                ConfigurationChanged(destinationName, args);
                _destinations.Remove(destinationName);
            }

            // Reached with a new name or a just-removed one; an identical set keeps the existing
            // instance.
            if (!_destinations.ContainsKey(destinationName))
            {
                _destinations.Add(destinationName, parameters);
            }
        }

        /// <summary>
        /// Gets Connection parameters
        /// </summary>
        /// <param name="destinationName"></param>
        /// <returns></returns>
        public RfcConfigParameters GetParameters(string destinationName)
        {
            // Returns null for a name that was never added.
            RfcConfigParameters parameters = null;
            _destinations.TryGetValue(destinationName, out parameters);
            return parameters;
        }

        public bool ChangeEventsSupported()
        {
            // Returning true declares that this configuration raises ConfigurationChanged.
            return true;
        }
        public event RfcDestinationManager.ConfigurationChangeHandler ConfigurationChanged;

        /// <summary>
        /// Checks Changed destination
        /// </summary>
        /// <param name="destinationName"></param>
        /// <param name="newConfigParams"></param>
        /// <returns></returns>
        private bool HasDestinationChanged(string destinationName, RfcConfigParameters newConfigParams)
        {
            RfcConfigParameters config;
            if (!_destinations.TryGetValue(destinationName, out config))
                return false;
            // An unknown name counts as unchanged. Otherwise any count difference, missing key or
            // differing value means a change. For example, stored {USER=a, LANG=EN} against new
            // {USER=a, LANG=DE} returns true.
            if (config.Count != newConfigParams.Count)
                return true;
            foreach (var configParam in config)
            {
                string newValue = null;
                if (!newConfigParams.TryGetValue(configParam.Key, out newValue) || newValue != configParam.Value)
                    return true;
            }
            return false;
        }
    }


}
