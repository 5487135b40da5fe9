using System.Collections;

namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Carries a BitArray over the wire as bools.
    /// </summary>
    internal static class BitMask
    {
        /// <summary>
        /// The bits of mask, null for null.
        /// </summary>
        public static bool[] ToBools(BitArray mask)
        {
            if (mask == null)
            {
                return null;
            }
            bool[] bits = new bool[mask.Length];
            mask.CopyTo(bits, 0);
            return bits;
        }
    }
}
