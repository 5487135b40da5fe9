/*
 * Prepares SAP RFC connections through a shared destination parameters object: the constructor
 * registers it with RfcDestinationManager, GetConnection stores a configuration dictionary in it
 * under a destination name and then creates a SapConnection with that name, and
 * DisposeDestinationConfiguration unregisters it. GetConfigurationDictionary turns a
 * ConfigurationConector into the dictionary GetConnection takes. Parameters are stored before the
 * SapConnection that names them is created.
 */
using System;
using System.Collections.Generic;
using SAP.Middleware.Connector;
using Prirenor.Injection.Attributes;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
	/// <summary>
	/// ConnectionProvider for SAP
	/// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
	internal class ConnectionProvider : IConnectionProvider
	{
		private readonly IDestinationParameters _destinationConfiguration;

		public ConnectionProvider(IDestinationParameters destinationConfiguration)
		{
			_destinationConfiguration = destinationConfiguration;
			try
			{
				// The cast needs the injected object to implement IDestinationConfiguration. A
				// NotImplementedException from registration is swallowed, so construction still
				// succeeds.
				RfcDestinationManager.RegisterDestinationConfiguration((IDestinationConfiguration)_destinationConfiguration);
			}
			catch (NotImplementedException)
			{
			}
		}

		/// <summary>
		/// Return SAP Connection
		/// </summary>
		/// <param name="configuration"></param>
		/// <returns></returns>
		public SapConnection GetConnection(Dictionary<string, string> configuration)
		{
			// GetConfigurationDictionary always adds "NAME", so this fallback name only applies to
			// dictionaries built some other way.
			var configName = configuration.ContainsKey("NAME") ? configuration["NAME"] : "DummyDestinationConfigName";
			try
			{
				_destinationConfiguration.AddParameters(configName, configuration);
				
				//Fixed bug #20130: Want to catch connection exceptions from here
				var sapConnection = new SapConnection(configName);
				
				return sapConnection;
			}
			catch(TypeInitializationException ex)
			{
				// A NotImplementedException wrapped in a type initialization failure is rethrown
				// unwrapped, matching the exception the constructor and
				// DisposeDestinationConfiguration ignore.
				if(ex.InnerException is NotImplementedException)
					throw new NotImplementedException();
				throw ex;
			}
		}

		/// <summary>
		/// Open Connection
		/// </summary>
		/// <param name="connection"></param>
		public void OpenConnection(SapConnection connection)
		{
			connection.Open();
		}

		/// <summary>
		/// DisposeConnection
		/// </summary>
		/// <param name="connection"></param>
		public void DisposeConnection(SapConnection connection)
		{
			connection.Dispose();
		}

		/// <summary>
		/// DisposeDestinationConfiguration
		/// </summary>
		public void DisposeDestinationConfiguration()
		{
			try
			{
				// Mirrors the constructor's registration of the same object, again ignoring
				// NotImplementedException.
				RfcDestinationManager.UnregisterDestinationConfiguration((IDestinationConfiguration)_destinationConfiguration);
			}
			catch (NotImplementedException)
			{
			}
		}


		/// <summary>
		/// Returns configuration dictionary by filling it using configuration object
		/// </summary>
		/// <param name="configuration"></param>
		/// <returns></returns>
		public Dictionary<string, string> GetConfigurationDictionary(ConfigurationConector configuration)
		{
			var configDict = new Dictionary<string, string>();
			configDict.Add("NAME", configuration.ConfigurationName);
			configDict.Add("ASHOST", configuration.AppServerHost);
			configDict.Add("CLIENT", configuration.Client);
			configDict.Add("USER", configuration.UserName);
			configDict.Add("PASSWD", configuration.Password);
			configDict.Add("SYSNR", configuration.SystemNumber);
			configDict.Add("LANG", configuration.Language);
			configDict.Add("POOL_SIZE", configuration.PoolSize);
			configDict.Add("MAX_POOL_SIZE", configuration.PeakConnectionsLimit);
			configDict.Add("IDLE_TIMEOUT", configuration.ConnectionIdleTimeout);

			// SNC keys are added only when SncMode is exactly "1". For example, "0" or null gives
			// the ten base keys, and "1" gives fifteen. Null property values are stored as they
			// are.
			if (configuration.SncMode == "1")
			{
				configDict.Add("SNC_MODE", configuration.SncMode);
				configDict.Add("SNC_LIB", configuration.SncLibraryPath);
				configDict.Add("SNC_MYNAME", configuration.SncMyName);
				configDict.Add("SNC_PARTNERNAME", configuration.SncPartnerName);
				configDict.Add("SNC_QOP", configuration.SncQOP);
			}

			return configDict;
		}


	}
}
