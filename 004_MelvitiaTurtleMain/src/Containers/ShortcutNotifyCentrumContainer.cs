using Melvitia.Turtle.Main.Models;

namespace Melvitia.Turtle.Main.Containers
{
    /// <summary>
    /// Holds the one shortcut of the notify centre: the newest messages shown for a while over the main window.
    /// </summary>
    internal static class ShortcutNotifyCentrumContainer
    {
        #region Properties

        /// <summary>
        /// The shortcut notify centre that NotifyCentrumModel.AddAction forwards every message to.
        /// </summary>
        internal static ShortcutNotifyCentrumModel ShortcutNotifyCentrum { get; } = new ShortcutNotifyCentrumModel();

        #endregion
    }
}
