namespace Prirenor.Metadata.Configuration.Environment
{
    /// <summary>
    /// Where the program is deployed.
    /// </summary>
    public enum EnvironmentType
    {
        /// <summary>On the customer's own servers.</summary>
        OnPremise,

        /// <summary>In the cloud.</summary>
        Cloud
    }
}
