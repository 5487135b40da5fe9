using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using System.Collections.ObjectModel;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.NotifyCentrumViewModels
{
    /// <summary>
    /// The view model of NotifyCentrumView: the notify centre's messages, newest first.
    /// </summary>
    public class NotifyCentrumViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Every message of the notify centre since the program started.
        /// </summary>
        public ObservableCollection<NotifyCentrumItemModel> BindActions
        {
            get { return NotifyCentrumContainer.NotifyCentrum.BindActions; }
        }

        #endregion
    }
}
