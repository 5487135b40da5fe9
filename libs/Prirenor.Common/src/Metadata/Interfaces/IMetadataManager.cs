namespace Prirenor.Metadata.Interfaces
{
    /// <summary>
    /// The platform's metadata values.
    /// </summary>
    public interface IMetadataManager
    {
        /// <summary>
        /// The metadata value of the key; null when it has none.
        /// </summary>
        string GetMetadataValue(string key);
    }
}
