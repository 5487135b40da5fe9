using Melvitia.Types;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// A serial number held as four BCD bytes, the most significant first (0x12 0x34 0x56 0x78
    /// is 12345678).
    /// </summary>
    public class SerialNumberType : FourBytesType
    {
        #region Methods
        /// <summary>
        /// The serial number as a decimal integer.
        /// </summary>
        public int ToBCDInt()
        {
            int result = 0;
            foreach (byte b in Data)
                result = result * 100 + (b >> 4) * 10 + (b & 0x0F);
            return result;
        }
        #endregion
    }
}
