namespace Prirenor.Metadata.Interfaces
{
    /// <summary>
    /// Facts about the installed program.
    /// </summary>
    public interface IPrirenorInfoManager
    {
        /// <summary>
        /// The installed edition; null when none is named.
        /// </summary>
        string GetEdition();
    }
}
