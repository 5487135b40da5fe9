using System;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
	/// <summary>
	/// Configuration for ApConnector
	/// </summary>
	public class ConfigurationConector
	{
		/// <summary>
		/// ConfigurationName
		/// </summary>
		public String ConfigurationName { get; set; }

		/// <summary>
		/// AppServerHost
		/// </summary>
		public String AppServerHost { get; set; }

		/// <summary>
		/// Client Name
		/// </summary>
		public String Client { get; set; }

		/// <summary>
		/// User Name
		/// </summary>
		public String UserName { get; set; }

		/// <summary>
		/// User Password
		/// </summary>
		public String Password { get; set; }

		/// <summary>
		/// SystemNumber
		/// </summary>
		public String SystemNumber { get; set; }

		/// <summary>
		/// Language
		/// </summary>
		public String Language { get; set; }

		/// <summary>
		/// PoolSize
		/// </summary>
		public String PoolSize { get; set; }

		/// <summary>
		/// PeakConnectionsLimit
		/// </summary>
		public String PeakConnectionsLimit { get; set; }

		/// <summary>
		/// ConnectionIdleTimeout
		/// </summary>
		public String ConnectionIdleTimeout { get; set; }

		/// <summary>
		/// SncMode
		/// </summary>
		public String SncMode { get; set; }

		/// <summary>
		/// SncLibraryPath
		/// </summary>
		public String SncLibraryPath { get; set; }

		/// <summary>
		/// SncMyName
		/// </summary>
		public String SncMyName { get; set; }

		/// <summary>
		/// SncPartnerName
		/// </summary>
		public String SncPartnerName { get; set; }

		/// <summary>
		/// Snc QOP
		/// </summary>
		public String SncQOP { get; set; }
	}
}
