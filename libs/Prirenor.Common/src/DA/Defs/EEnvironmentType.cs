namespace Prirenor.DA.Defs
{
    /// <summary>
    /// The kind of environment the program runs in.
    /// </summary>
    public enum EEnvironmentType
    {
        /// <summary>A customer's environment.</summary>
        Production,

        /// <summary>A development environment.</summary>
        Development
    }
}
