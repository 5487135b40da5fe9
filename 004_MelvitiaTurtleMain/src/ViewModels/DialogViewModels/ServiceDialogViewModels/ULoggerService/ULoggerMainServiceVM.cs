/*
 * Runs the service dialog for a ULogger device by swapping the dialog's Content between a service
 * menu panel and operation views, each bound to its own view model. The constructor shows an
 * initializing message, and its completion step enables Close and shows the menu. Each operation
 * subscribes to its view model's ChangeCanButtonsEvent so the child can lock or unlock the
 * dialog's Back and Close buttons together, then replaces Content. BackCommand restores the menu
 * and disables Back. The second class only fixes the restore source to a file.
 */
using System.Windows;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.ULoggerService;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.ULoggerService
{
    internal class ULoggerMainServiceVM : MainServiceViewModel
    {
        private ULoggerAdjustmentVM uLoggerChannelAdjustmentVM;
        private DeviceLogsVM deviceLogsVM;
        /// <summary>
        /// Hidden only when the device reports Kind 128; a missing device model or device info
        /// leaves the option visible.
        /// </summary>
        public Visibility ChannelAdjustmentCommandVisibility
        {
            get => DeviceViewModel?.DeviceInfoData?.Kind == 128 ? Visibility.Collapsed : Visibility.Visible;
        }
        /// <summary>
        /// Follows the same Kind 128 rule as the channel adjustment option.
        /// </summary>
        public Visibility ConfigurationFromFileCommandVisibility
        {
            get => DeviceViewModel?.DeviceInfoData?.Kind == 128 ? Visibility.Collapsed : Visibility.Visible;
        }
        /// <summary>
        /// Firmware upgrade is offered for every device kind.
        /// </summary>
        public Visibility UpgradeFirmwareCommandVisibility { get => Visibility.Visible; }
        public Visibility DeviceLogsCommandVisibility
        {
            get => DeviceViewModel?.DeviceInfoData?.Kind == 128 ? Visibility.Collapsed : Visibility.Visible;
        }
        public ULoggerViewModel ULoggerViewModel { get => DeviceViewModel as ULoggerViewModel; }

        public ULoggerMainServiceVM(ULoggerViewModel aDeviceViewModel) : base(aDeviceViewModel)
        {
            // Created once, reused on every channel adjustment visit, and also read by that
            // command's can-execute check.
            uLoggerChannelAdjustmentVM = new ULoggerAdjustmentVM(ULoggerViewModel);
            // The work step is only a 100 ms pause; the final step allows closing and loads the
            // menu.
            Waiting(StrLocal.FixMainServiceInitializing,
                () => System.Threading.Thread.Sleep(100),
                () =>
                {
                    CanClose = true;
                    Content = new ULoggerServiceMenuPnl();
                });
        }

        protected override void InitCommands()
        {
            BackCommand = new RelayCommand((o) =>
            {
                // Back always lands on the menu, and Back is then disabled because the menu is the
                // top level.
                Content = new ULoggerServiceMenuPnl();
                CanBack = false;
            });

            // Channel adjustment is enabled only while the shared adjustment view model reports
            // that probe adjustment is possible.
            ChannelAdjustmentCommand = new RelayCommand((o) => ChannelAdjustment(), (o) => uLoggerChannelAdjustmentVM.CanProbeAdjustment);

            DefaultFactoryConfigurationCommand = new RelayCommand((o) =>
              {
                  // Back is enabled here because RestoreFactoryConfiguration does not set it
                  // itself.
                  CanBack = true;
                  RestoreFactoryConfiguration();
              });

            UpgradeFirmwareCommand = new RelayCommand((o) => UpgradeFirmware());

            // Device logs can be opened only while the device is connected.
            DeviceLogsCommand = new RelayCommand((o) => DeviceLogs(), (o) => ULoggerViewModel.IsConnect);
        }
        public RelayCommand ChannelAdjustmentCommand { get; private set; }
        public RelayCommand UpgradeFirmwareCommand { get; private set; }
        public RelayCommand DefaultFactoryConfigurationCommand { get; private set; }
        public RelayCommand DeviceLogsCommand { get; private set; }

        internal void UpgradeFirmware()
        {
            CanBack = true;
            ULoggerUpgradeFirmwareVM upgradeFirmwareVM = new ULoggerUpgradeFirmwareVM(ULoggerViewModel);
            // While the child reports NewState false, both Back and Close are disabled, so the
            // user cannot leave mid-upgrade.
            upgradeFirmwareVM.ChangeCanButtonsEvent += (sender, e) =>
            {
                CanBack = e.NewState;
                CanClose = e.NewState;
            };
            Content = new UpgradeFirmwareView() { DataContext = upgradeFirmwareVM };
        }

        protected override void RestoreConfigurationFromFile()
        {
            CanBack = true;
            // Declared as the base restore view model but built as the file-based subclass, so the
            // restore reads from a file.
            ULoggerRestoreConfigurationVM restoreConfigurationVM = new ULoggerRestoreConfigurationFromFileViewModel(ULoggerViewModel);
            restoreConfigurationVM.ChangeCanButtonsEvent += (sender, e) =>
            {
                CanBack = e.NewState;
                CanClose = e.NewState;
            };

            Content = new RestoreConfigurationFromFileView() { DataContext = restoreConfigurationVM };
        }

        private void RestoreFactoryConfiguration()
        {
            ULoggerRestoreFactoryConfigurationViewModel restoreFactoryConfigurationVM = new ULoggerRestoreFactoryConfigurationViewModel(ULoggerViewModel);
            restoreFactoryConfigurationVM.ChangeCanButtonsEvent += (sender, e) =>
            {
                CanBack = e.NewState;
                CanClose = e.NewState;
            };

            Content = new RestoreFactoryConfigurationView() { DataContext = restoreFactoryConfigurationVM };
        }
        
        private void ChannelAdjustment()
        {
            // The view model is the shared instance from the constructor, so a new handler is
            // attached on each visit.
            uLoggerChannelAdjustmentVM.ChangeCanButtonsEvent += (sender, e) =>
            {
                CanBack = e.NewState;
                CanClose = e.NewState;
            };

            Content = new ChannelAdjustmentView() { DataContext = uLoggerChannelAdjustmentVM };
            CanBack = true;
        }


        private void DeviceLogs()
        {
            // A fresh view model is built on each visit and kept in the field.
            deviceLogsVM = new DeviceLogsVM(ULoggerViewModel);
            deviceLogsVM.ChangeCanButtonsEvent += (sender, e) =>
            {
                CanBack = e.NewState;
                CanClose = e.NewState;
            };

            Content = new DeviceLogsView() { DataContext = deviceLogsVM };
            CanBack = true;
        }
    }

    internal class ULoggerRestoreConfigurationFromFileViewModel : ULoggerRestoreConfigurationVM
    {
        public ULoggerRestoreConfigurationFromFileViewModel(ULoggerViewModel uLoggerViewModel) : base(uLoggerViewModel)
        {
        }

        /// <summary>
        /// Reports file as the restore source, which is the only thing this subclass changes.
        /// </summary>
        protected override RestoreConfigurationTypeEnum GetRestroreType()
        {
            return RestoreConfigurationTypeEnum.file;
        }
    }
}
