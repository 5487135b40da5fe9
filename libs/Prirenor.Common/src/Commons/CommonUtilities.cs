using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Prirenor.Injection.Attributes;
using Prirenor.Settings;

namespace PrireNor.Commons
{
    /// <summary>
    /// Facts about this computer and the edition of the program.
    /// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    public class CommonUtilities : ICommonUtilities
    {
        #region Constants
        private const string EDITION_SETTING = "Edition";
        private const string XPRESS_EDITION = "Xpress";
        #endregion

        #region Methods
        /// <summary>
        /// Whether the Edition setting names the Xpress edition.
        /// </summary>
        public bool IsPrirenorXpress()
        {
            return string.Equals(CSettingsFactory.Settings[EDITION_SETTING], XPRESS_EDITION, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// This computer's first IPv4 address; empty when it has none.
        /// </summary>
        public string GetLocalIPAddress()
        {
            IPAddress address = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return address == null ? string.Empty : address.ToString();
        }

        /// <summary>
        /// The MAC address of this computer's first network interface that is up, as hexadecimal
        /// digits; empty when none is up.
        /// </summary>
        public string GetMACAddress()
        {
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up);
            return nic == null ? string.Empty : nic.GetPhysicalAddress().ToString();
        }
        #endregion
    }
}
