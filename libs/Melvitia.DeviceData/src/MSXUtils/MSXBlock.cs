namespace Melvitia.MSXUtils
{
    /// <summary>
    /// One block of an MSX file: a memory of the device (or the file's own record information) as
    /// bytes, with the version of its layout.
    /// </summary>
    public class MSXBlock
    {
        #region Properties
        /// <summary>
        /// Version of the block's layout.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// The block's bytes, null when the file holds none.
        /// </summary>
        public byte[] Data { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// An empty block, filled when a file is loaded.
        /// </summary>
        public MSXBlock() { }

        /// <summary>
        /// A block of the given layout version and bytes.
        /// </summary>
        public MSXBlock(int version, byte[] data)
        {
            Version = version;
            Data = data;
        }
        #endregion
    }
}
