namespace Prirenor.Interfaces.Licensing.Model
{
    /// <summary>
    /// The kind of a licence.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>Never ends.</summary>
        Perpetual,

        /// <summary>Ends at its expiration date.</summary>
        Subscription,

        /// <summary>No limit of users.</summary>
        Volume
    }
}
