namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Base of the network module settings of a device: DHCP or a fixed IP address.
    /// </summary>
    public abstract class XPort : OnConfigurationValidationModelBase
    {
        #region Constants
        private const string IS_DHCP = "IsDHCP";
        private const string IP_ADDR = "IPAddr";
        #endregion

        #region Properties
        public bool IsDHCP { get { return boolMembers[IS_DHCP]; } set { Setter(IS_DHCP, value); } }
        public string IPAddr { get { return stringMembers[IP_ADDR]; } set { Setter(IP_ADDR, value); } }
        #endregion

        #region Constructors
        /// <summary>
        /// A new module takes its address by DHCP.
        /// </summary>
        protected XPort(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            boolMembers.Add(IS_DHCP, true);
            stringMembers.Add(IP_ADDR, "0.0.0.0");
        }
        #endregion
    }
}
