namespace PrireNor.Commons
{
    /// <summary>
    /// Facts about this computer and the edition of the program.
    /// </summary>
    public interface ICommonUtilities
    {
        /// <summary>
        /// Whether the program is the Xpress edition.
        /// </summary>
        bool IsPrirenorXpress();

        /// <summary>
        /// This computer's IPv4 address.
        /// </summary>
        string GetLocalIPAddress();

        /// <summary>
        /// The MAC address of this computer's first network interface that is up, as hexadecimal digits.
        /// </summary>
        string GetMACAddress();
    }
}
