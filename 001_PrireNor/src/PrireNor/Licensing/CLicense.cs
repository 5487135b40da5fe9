using System;

namespace PrireNor.Licensing
{
    /// <summary>
    /// The members of the licence server's answer that the generated part lacks.
    /// </summary>
    public partial class CResponse
    {
        #region Properties
        /// <summary>
        /// The activation key, when the answer carries one.
        /// </summary>
        public string ActivationKey { get; set; }
        #endregion
    }

    /// <summary>
    /// The members of a licence that the generated part lacks: what the key holds beyond it and what
    /// is worked out on this computer.
    /// </summary>
    public partial class CLicense
    {
        #region Constructors
        /// <summary>
        /// An empty licence.
        /// </summary>
        public CLicense()
        {
        }

        /// <summary>
        /// A licence of the given type, users and expiration date.
        /// </summary>
        public CLicense(ELicenseType licenseType, int users, DateTime expirationDate, bool isExpired)
        {
            LicenseType = licenseType;
            Users = users;
            ExpirationDate = expirationDate;
            IsExpired = isExpired;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The version of the key's layout.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// The MAC address of the computer the licence is for.
        /// </summary>
        public string ComputerID { get; set; }

        /// <summary>
        /// The name of the computer the licence is for.
        /// </summary>
        public string ComputerName { get; set; }

        /// <summary>
        /// How many processes may be active.
        /// </summary>
        public int Processes { get; set; }

        /// <summary>
        /// Whether the licence is for this computer.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Whether the licence has passed its expiration date.
        /// </summary>
        public bool IsExpired { get; set; }

        /// <summary>
        /// Whether the licence is the one of a cluster.
        /// </summary>
        public bool IsCluster { get; set; }
        #endregion
    }
}
