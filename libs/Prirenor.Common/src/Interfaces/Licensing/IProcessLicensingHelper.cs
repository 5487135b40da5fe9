namespace Prirenor.Interfaces.Licensing
{
    /// <summary>
    /// Counts the active processes; the library's caller hands it in.
    /// </summary>
    public interface IProcessLicensingHelper
    {
        /// <summary>
        /// How many processes are active now.
        /// </summary>
        int GetActiveProcesses();
    }
}
