using System;
using System.IO;
using System.Net;
using Prirenor.Injection.Attributes;
using Prirenor.UtilCommon.Logger.EventLogCore;

namespace Vision.Web.Integration
{
	/// <summary>
	/// Provides the functionality to get data from an url
	/// </summary>
    [Serializable]
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
	internal class ResourceRequester : IResourceRequester
	{
		#region Constructors

	    private readonly IEventLogService _eventLogService;

	    public ResourceRequester(IEventLogService eventLogService)
		{
			_eventLogService = eventLogService;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets the data from the url
		/// </summary>
		/// <param name="url">The target url to get data from</param>
		/// <param name="credentials">The target url credentials, null if no needed</param>
		/// <param name="webProxy">Defines the proxy to reach the url, null if direct connection</param>
		/// <returns>The requested data</returns>
		public string DoRequest(string url, NetworkCredential credentials, WebProxy webProxy = null)
		{
			// Empty is returned when the response has no stream.
			var result = string.Empty;

			try
			{
				// Get the url
				var request = WebRequest.Create(url);
				request.Method = "GET";

				if (credentials != null)
				{
					request.Credentials = credentials;
				}

				//Proxy definitions
				if (webProxy != null)
				{
					request.Proxy = webProxy;
				}

				WebResponse response = null;

				try
				{
					response = request.GetResponse();
					// Reads with the StreamReader default encoding, UTF-8 with BOM detection, not
					// the charset from the response header.
					using (var responseStream = response.GetResponseStream())
					{
						if (responseStream != null)
						{
							using (var reader = new StreamReader(responseStream))
							{
								result = reader.ReadToEnd();
								responseStream.Close();
								reader.Close();
							}
						}
					}
				}
				finally
				{
					if (response != null)
					{
						response.Close();
					}
				}

				if (request != null)
					request = null;
			}
			catch (Exception ex)
			{
				// The full exception, stack included, is logged together with the URL; the
				// original is then rethrown unchanged.
				var error = string.Format("ResourceRequester. Error getting '{0}', details:{1}.", url, ex);
				_eventLogService.WriteErrorInEventLog(error);
				throw;
			}

			return result;
		}
		#endregion
	}
}
