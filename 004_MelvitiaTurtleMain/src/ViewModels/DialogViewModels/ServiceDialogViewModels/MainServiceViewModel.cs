using System;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels
{
    /// <summary>
    /// Main ViewModel for the Setup Wizards
    /// </summary>
    public abstract class MainServiceViewModel : WaintingViewModel
    {
        /// <summary>
        /// "Service" - the folder name 
        /// For detect the intire the code run in the service
        /// </summary>
        public const string SERVICE_FOLDER = "Service";


        #region fields

        /// <summary>
        /// The Filed of the <see cref="CanClose"/> property
        /// </summary>
        private bool canClose;

        /// <summary>
        /// The Filed of the <see cref="CanBack"/> property
        /// </summary>
        private bool canBack;

        #endregion

        #region Properties

        /// <summary>
        /// True: close button is enable
        /// </summary>
        public bool CanClose
        {
            get => canClose;
            set
            {
                canClose = value;
                OnPropertyChanged(nameof(CanClose));
            }
        }

        /// <summary>
        /// True: back button is enable
        /// </summary>
        public bool CanBack
        {
            get => canBack;
            set
            {
                canBack = value;
                OnPropertyChanged(nameof(CanBack));
            }
        }

        /// <summary>
        /// <see cref="DesktopViewModels.DeviceViewModels.DeviceViewModel"/>
        /// </summary>
        public DesktopViewModels.DeviceViewModels.DeviceViewModel DeviceViewModel { get; protected set; }

        #endregion


        #region constractor
        /// <summary>
        /// Create new <see cref="MainServiceViewModel"/>.
        /// Set <see cref="DeviceViewModel"/>, <see cref="CanClose"/> and <see cref="CanBack"/>
        /// </summary>
        /// <param name="aDeviceViewModel"><see cref="DesktopViewModels.DeviceViewModels.DeviceViewModel"/></param>
        /// <exception cref="ArgumentNullException"></exception>
        public MainServiceViewModel(DesktopViewModels.DeviceViewModels.DeviceViewModel aDeviceViewModel)
        {
            // DeviceViewModel is non-null from here on. Derived classes can use it in InitCommands
            // because it is assigned before initCommands runs.
            if (aDeviceViewModel == null)
            {
                throw new ArgumentNullException(nameof(aDeviceViewModel));
            }

            DeviceViewModel = aDeviceViewModel;

            // The backing fields are set directly, so no change notification is raised during
            // construction.
            canClose = false;
            canBack = false;

            initCommands();
        }
        #endregion

        #region commands

        /// <summary>
        /// Close the Wizard
        /// set <see cref="Containers.ServiceDialogViewModelContainer.IsVisible"/> to false
        /// </summary>
        public RelayCommand CloseCommand { get; protected set; }

        /// <summary>
        /// Backward one step in the Wizard
        /// </summary>
        public RelayCommand BackCommand { get; protected set; }

        /// <summary>
        /// Restore the Service configuration from a File
        /// </summary>
        public RelayCommand ConfigurationFromFileCommand { get; protected set; }

        /// <summary>
        /// Builds the base commands first and then calls the abstract InitCommands. The derived
        /// override runs before the derived constructor body, so it must not depend on state that
        /// constructor sets.
        /// </summary>
        private void initCommands()
        {
            ConfigurationFromFileCommand = new RelayCommand(o =>
            {
                // Back is enabled before the restore runs, so it stays enabled even if
                // RestoreConfigurationFromFile throws.
                CanBack = true;
                RestoreConfigurationFromFile();
            });

            CloseCommand = new RelayCommand(o =>
            {
                // Close hides the shared wizard container instead of disposing this view-model.
                Containers.ServiceDialogViewModelContainer.Instance.IsVisible = false;
            });

            InitCommands();
        }

        #endregion


        #region Abstract methods

        /// <summary>
        /// Init the commands in derived class
        /// </summary>
        protected abstract void InitCommands();

        /// <summary>
        /// Restore the Service configuration from a File
        /// </summary>
        protected abstract void RestoreConfigurationFromFile();

        #endregion



    }


}
