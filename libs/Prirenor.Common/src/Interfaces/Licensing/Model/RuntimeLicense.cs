namespace Prirenor.Interfaces.Licensing.Model
{
    /// <summary>
    /// The licence in force with the users and processes active now.
    /// </summary>
    public class RuntimeLicense
    {
        #region Properties
        /// <summary>
        /// What the licence grants.
        /// </summary>
        public LicenseInformation LicenseInformation { get; set; }

        /// <summary>
        /// How many users are active.
        /// </summary>
        public int ActiveUsers { get; set; }

        /// <summary>
        /// How many processes are active.
        /// </summary>
        public int ActiveProcessses { get; set; }
        #endregion
    }
}
