using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;

namespace Melvitia.Turtle.Main.ViewModels
{
    /// <summary>
    /// The displays' part of the tree.
    /// </summary>
    public partial class ManageDeviceViewModel
    {
        #region Properties

        /// <summary>
        /// The displays of the devices and the custom displays, in their groups.
        /// </summary>
        public DisplaysRootViewModel Displays { get; private set; }

        #endregion

        #region Methods

        partial void InitDisplays()
        {
            Displays = new DisplaysRootViewModel() { Title = Resources.StrLocal.FixMainOnlineDisplaysRootModelTitle };
            roots.Add(Displays);
        }

        #endregion
    }
}
