/*
 * Creates one ServiceDialogViewModel on the first read of Instance. Double-checked locking makes
 * concurrent first callers share the same object.
 */
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;

namespace Melvitia.Turtle.Main.Containers
{
    /// <summary>
    /// Holds the window's one service dialog.
    /// </summary>
    internal static class ServiceDialogViewModelContainer
    {
        /// <summary>
        /// Volatile, so a thread that checks outside the lock sees the reference only once it is
        /// fully set.
        /// </summary>
        private static volatile ServiceDialogViewModel instance;
        private static readonly object oLock = new object();

        internal static ServiceDialogViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (oLock)
                    {
                        // Rechecked inside the lock, because another thread may have created the
                        // dialog while this one waited.
                        if (instance == null)
                            instance = new ServiceDialogViewModel();
                    }
                }
                return instance;
            }
        }
    }
}
