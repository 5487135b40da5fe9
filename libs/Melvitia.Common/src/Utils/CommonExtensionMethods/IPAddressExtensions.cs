using System.Net;

namespace Melvitia.Utils.CommonExtensionMethods
{
    /// <summary>
    /// Extension methods of IPAddress.
    /// </summary>
    public static class IPAddressExtensions
    {
        #region Methods
        /// <summary>
        /// Orders addresses byte by byte (so 10.0.0.2 before 10.0.0.10); a shorter address (IPv4)
        /// comes before a longer one (IPv6). Negative, zero or positive like IComparable.
        /// </summary>
        public static int Compare(this IPAddress x, IPAddress y)
        {
            byte[] bx = x.GetAddressBytes();
            byte[] by = y.GetAddressBytes();
            if (bx.Length != by.Length)
                return bx.Length.CompareTo(by.Length);
            for (int i = 0; i < bx.Length; i++)
                if (bx[i] != by[i])
                    return bx[i].CompareTo(by[i]);
            return 0;
        }
        #endregion
    }
}
