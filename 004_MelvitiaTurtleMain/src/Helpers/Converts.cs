/*
 * Translates between device types and configuration objects in both directions: one method maps a
 * configuration's runtime class to its DevType, the other builds a new default configuration for a
 * DevType. Both pair the same six types, with Sigfox matched to ConfigurationSgxSensor.
 */
using Melvitia.Configuration.Types.Commeter;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Types;
using System;

namespace Melvitia.Turtle.Main.Helpers
{
	public static class Converts
	{
		/// <summary>
		/// Maps a configuration's runtime type to its device type. Null or any other type throws
		/// ArgumentException.
		/// </summary>
		public static DevType GetDevTypeByConfiguration(Configuration.Types.Configuration configuration)
		{
			// Checks run in order and the first match wins, so a configuration class derived from
			// one listed here maps to that class's device type.
			if (configuration is ConfigurationMultiLogger)
			{
				return DevType.Multilogger;
			}
			else if (configuration is ConfigurationRSLogger)
			{
				return DevType.RSLogger;
			}
			else if (configuration is ConfigurationULogger)
            {
				return DevType.ULogger;
            } else if (configuration is ConfigurationSgxSensor)
			{
				return DevType.Sigfox;
            } else if (configuration is ConfigurationCommeter)
			{
				return DevType.Commeter;
            } else if (configuration is ConfigurationLoraSensor)
			{
				return DevType.LoraSensor;
            } else
			{
				throw new ArgumentException("This function dont know this configuration of device type.");
			}
		}

		public static Configuration.Types.Configuration GetConfigurationByDevType(DevType devType)
		{
			switch (devType)
			{
				// Each call returns a freshly constructed configuration, so callers never share an
				// instance; any other DevType value throws ArgumentException.
				case DevType.Multilogger:
					return new ConfigurationMultiLogger();
				case DevType.RSLogger:
					return new ConfigurationRSLogger();
				case DevType.ULogger:
					return new ConfigurationULogger();
				case DevType.Sigfox:
					return new ConfigurationSgxSensor();
				case DevType.Commeter:
					return new ConfigurationCommeter();
				case DevType.LoraSensor:
					return new ConfigurationLoraSensor();
				default:
					throw new ArgumentException("This function dont know this devType.");
			}
		}
	}
}
