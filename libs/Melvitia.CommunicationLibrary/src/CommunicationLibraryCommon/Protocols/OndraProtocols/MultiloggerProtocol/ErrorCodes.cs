namespace Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol
{
    /// <summary>
    /// Errors found while decoding a multilogger's memory.
    /// </summary>
    public enum ErrorCodes
    {
        /// <summary>The data belong to another device than the one expected.</summary>
        deviceIdNotMatch
    }
}
