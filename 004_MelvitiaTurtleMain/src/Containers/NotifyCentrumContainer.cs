using Melvitia.Turtle.Main.Models;

namespace Melvitia.Turtle.Main.Containers
{
    /// <summary>
    /// Holds the program's one notify centre: every message of the program goes to its list and log.
    /// </summary>
    internal static class NotifyCentrumContainer
    {
        #region Properties

        /// <summary>
        /// The notify centre; it exists before the first NotifyCentrumItemModel draws its id from it.
        /// </summary>
        internal static NotifyCentrumModel NotifyCentrum { get; } = new NotifyCentrumModel();

        #endregion
    }
}
