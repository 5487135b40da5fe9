using System;

namespace Prirenor.Interfaces.Licensing.Model
{
    /// <summary>
    /// What a licence grants, as shown to the user.
    /// </summary>
    public class LicenseInformation
    {
        #region Properties
        /// <summary>
        /// The licensee.
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// The day the licence ends.
        /// </summary>
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// The kind of licence.
        /// </summary>
        public LicenseType LicenseType { get; set; }

        /// <summary>
        /// How many users may be active.
        /// </summary>
        public int LicensedUsers { get; set; }

        /// <summary>
        /// How many processes may be active.
        /// </summary>
        public int LicensedProcesses { get; set; }

        /// <summary>
        /// Whether the licence is the one of a cluster.
        /// </summary>
        public bool IsCluster { get; set; }
        #endregion
    }
}
