namespace Vision.Web.Integration
{
    /// <summary>
    /// Service allowing to generate client web service proxies given a WSDL URL.
    /// </summary>
    internal interface IProxyGeneratorService
    {
        /// <summary>
        /// The response text of the URL.
        /// </summary>
        string RequestResources(string url);
    }
}
