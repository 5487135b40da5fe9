using Melvitia.Turtle.Main.ViewModels;

namespace Melvitia.Turtle.Main.Containers
{
    /// <summary>
    /// Holds the one ManageDeviceViewModel: the navigation tree with its roots (home, devices, displays, files).
    /// </summary>
    internal static class ManageDeviceViewModelContainer
    {
        #region Variables

        private static volatile ManageDeviceViewModel instance;
        private static readonly object oLock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// The tree; the first access makes it (which loads the devices, displays and files of the settings).
        /// </summary>
        internal static ManageDeviceViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                        {
                            // Set before the settings are loaded: the items loaded (a files group, a
                            // selected item) reach the tree through Instance.
                            ManageDeviceViewModel manageDeviceViewModel = new ManageDeviceViewModel();
                            instance = manageDeviceViewModel;
                            manageDeviceViewModel.LoadOptions();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// True once the tree is made; asking doesn't make it.
        /// </summary>
        internal static bool IsInstance
        {
            get { return instance != null; }
        }

        #endregion
    }
}
