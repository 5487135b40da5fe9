using System;
using Prirenor.Injection.Attributes;

namespace Vision.Web.Integration
{
	/// <summary>
	///   Service allow to generate client web services proxies given a WSDL url
	/// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
	internal class ProxyGeneratorService : IProxyGeneratorService
	{
		#region Public methods

		/// <summary>
		///   Validates the given URL and returns an empty response text
		/// </summary>
		/// <param name = "url">The target URL</param>
		/// <returns>The response text</returns>
		/// <exception cref="ArgumentNullException">Is thrown if null arguments were passed</exception>
		public string RequestResources(string url)
		{
			// The URL is only checked for emptiness, and empty is always returned; null or empty
			// throws.
			var result = string.Empty;
			if (string.IsNullOrEmpty(url))
				throw new ArgumentNullException();

			return result;
		}

		#endregion
	}
}
