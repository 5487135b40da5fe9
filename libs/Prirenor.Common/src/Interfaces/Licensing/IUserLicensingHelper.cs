namespace Prirenor.Interfaces.Licensing
{
    /// <summary>
    /// Counts the active users; the library's caller hands it in.
    /// </summary>
    public interface IUserLicensingHelper
    {
        /// <summary>
        /// How many users are active now.
        /// </summary>
        int GetActiveUsers();
    }
}
