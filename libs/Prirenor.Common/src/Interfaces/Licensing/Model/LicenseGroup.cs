namespace Prirenor.Interfaces.Licensing.Model
{
    /// <summary>
    /// How many users may still be added.
    /// </summary>
    public abstract class LicenseGroup
    {
        #region Properties
        /// <summary>
        /// Whether any number of users may be added.
        /// </summary>
        public bool IsUnlimited { get; protected set; }

        /// <summary>
        /// How many users may be added; -1 when none.
        /// </summary>
        public int NumLicenses { get; protected set; }
        #endregion
    }
}
