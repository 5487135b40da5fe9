using System.Windows.Controls;

using Melvitia.Turtle.Main.Containers;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    /// <summary>
    /// Viewmodel, which uses for showing different controls in the current dialog.
    /// </summary>
    public class ServiceDialogViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Shows an arbitrary WPF control as the dialog body.
        /// </summary>
        private bool isVisible;
        private ContentControl view;

        #endregion

        #region Properties
        /// <summary>
        /// True if need to show control, false otherwise
        /// </summary>
        public bool IsVisible
        {
            get => isVisible;
            set
            {
                isVisible = value;
                // The WinForms parts are told the new visibility, presumably because WinForms
                // content can overlap this WPF overlay.
                ManageDeviceViewModelContainer.Instance.SetWinFormsToHidden(isVisible);
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// Content control to show
        /// </summary>
        public ContentControl View
        {
            get => view;
            set
            {
                view = value;
                OnPropertyChanged(nameof(View));
            }
        }

        #endregion

        #region Constructors

        public ServiceDialogViewModel() : base()
        {
            isVisible = false;
        }

        #endregion

        #region Public methods

        public void Show(ContentControl view)
        {
            // View is set before IsVisible, so the content is already bound when the dialog
            // becomes visible.
            View = view;
            IsVisible = true;
        }

        #endregion
    }
}
