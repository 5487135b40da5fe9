namespace Melvitia.Types
{
    /// <summary>
    /// Four raw bytes as a device stores them, such as a firmware version (Data[0] major,
    /// Data[1] minor).
    /// </summary>
    public class FourBytesType
    {
        #region Properties
        /// <summary>
        /// The four bytes, all 0 when created.
        /// </summary>
        public byte[] Data { get; } = new byte[4];
        #endregion
    }
}
