/*
 * Main service dialog view model for an SgxSensor device. It creates the channel adjustment view
 * model once, shows an initializing wait, and then shows the service menu. Commands swap Content
 * between the menu, firmware upgrade and channel adjustment, and Back returns to the menu.
 * Switch-off runs as a Waiting job that first waits for any device-state fetch, then sends the
 * command. It then restores the previous content and shows an info area with the outcome, which
 * hides itself after ten seconds unless error details are shown.
 */
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.SgxSensor;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.SgxSensorService;
using System;
using System.Threading;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.SgxSensorService
{
    class SgxSensorMainServiceVM : MainServiceViewModel
    {
        /// <summary>
        /// Created once in the constructor and reused each time channel adjustment opens, so
        /// channel state carries over between visits.
        /// </summary>
        private SgxSensorAdjustmentVM sgxSensorAdjustmentVM;

        /// <summary>
        /// IsMoreInfo, IsBtnHideMO, TitleInfo and ErrorText raise PropertyChanged on every set,
        /// even when the value is unchanged, and describe the switch-off outcome.
        /// </summary>
        private bool isMoreInfo;
        public bool IsMoreInfo
        {
            get
            {
                return isMoreInfo;
            }
            set
            {
                isMoreInfo = value;
                OnPropertyChanged("IsMoreInfo");
            }
        }
        private bool isBtnHideMO;
        public bool IsBtnHideMO
        {
            get
            {
                return isBtnHideMO;
            }
            set
            {
                isBtnHideMO = value;
                OnPropertyChanged("IsBtnHideMO");
            }
        }
        private string titleInfo;
        public string TitleInfo
        {
            get
            {
                return titleInfo;
            }
            set
            {
                titleInfo = value;
                OnPropertyChanged("TitleInfo");
            }
        }
        private string errorText;
        public string ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                errorText = value;
                OnPropertyChanged("ErrorText");
            }
        }

        public SgxSensorViewModel SgxSensorVM { get { return DeviceViewModel as SgxSensorViewModel; } }
        public SgxSensorMainServiceVM(SgxSensorViewModel aDeviceViewModel) : base(aDeviceViewModel)
        {
            sgxSensorAdjustmentVM = new SgxSensorAdjustmentVM(aDeviceViewModel);
            // The first delegate only pauses for one second. The second then enables Close and
            // shows the menu.
            Waiting(Resources.StrLocal.FixMainServiceInitializing,
                () =>
                {
                    Thread.Sleep(1000);
                },
                () =>
                {
                    CanClose = true;
                    Content = new SgxSensorServiceMenuPnl();
                });
        }

        protected override void InitCommands()
        {
            CloseCommand = new RelayCommand((o) =>
            {
                // The device is reset only when it is in service mode, and the dialog is hidden in
                // both cases.
                CanClose = false;
                if (SgxSensorVM.IsServiceMode)
                    SgxSensorVM.ResetDevice();
                ServiceDialogViewModelContainer.Instance.IsVisible = false;
            });

            BackCommand = new RelayCommand((o) =>
            {
                Content = new SgxSensorServiceMenuPnl();
                CanBack = false;
            });

            UpgradeFirmwareCommand = new RelayCommand((o) =>
            {
                UpgradeFirmware();
            });

            SwitchOffCommand = new RelayCommand((o) =>
            {
                SwitchOff();
            });

            HideMoreInfoCommand = new RelayCommand((o) =>
            {
                IsMoreInfo = false;
            });

            // Enabled only while the adjustment view model reports CanProbeAdjustment.
            ChannelAdjustmentCommand = new RelayCommand((o) =>
            {
                ChannelAdjustment();
            }, (o) => { return sgxSensorAdjustmentVM.CanProbeAdjustment; });

        }

        public RelayCommand UpgradeFirmwareCommand { get; private set; }
        public RelayCommand SwitchOffCommand { get; private set; }
        public RelayCommand HideMoreInfoCommand { get; private set; }
        public RelayCommand ChannelAdjustmentCommand { get; private set; }

        /// <summary>
        /// Intentionally empty for this device type, so nothing is restored from a file.
        /// </summary>
        protected override void RestoreConfigurationFromFile()
        {
        }

        internal void UpgradeFirmware()
        {
            SgxSensorUpgradeFirmwareVM sgxSensorUpgradeFirmwareVM = new SgxSensorUpgradeFirmwareVM(SgxSensorVM);
            CanBack = true;
            // The upgrade view model toggles the Close button through this event.
            sgxSensorUpgradeFirmwareVM.ChangeCanButtonsEvent += (sender, e) =>
            {
                CanClose = e.NewState;
            };
            Content = new UpgradeFirmwareView { DataContext = sgxSensorUpgradeFirmwareVM };
        }

        private void SwitchOff()
        {
            // Written by the work delegate and read by the completion delegate; it stays null if
            // the work delegate never sets it.
            bool? isSuccec = null;
            var tempContent = Content;
            ErrorText = String.Empty;
            Exception error = null;
            this.Waiting("Device is switching off.",
            () =>
            {
                DateTime front = DateTime.Now;
                // Polls every 10 ms until the device-state fetch ends or 10 seconds pass, then
                // sends the switch-off anyway.
                while (SgxSensorVM != null && SgxSensorVM.IsGettingDeviceState && (DateTime.Now - front).TotalSeconds < 10)
                {
                    Thread.Sleep(10);
                }
                Operation operation = new SwitchOffOperation(SgxSensorVM);
                operation.Start();
                if (operation.IsDone && !operation.IsError)
                {
                    isSuccec = true;
                }
                else
                {
                    isSuccec = false;
                    error = operation.Error;
                }
                Thread.Sleep(1000);
            }, () =>
            {
                // Restores the content captured before the waiting started.
                this.Content = tempContent;
                if (isSuccec != null)
                {
                    IsMoreInfo = true;
                    if ((bool)isSuccec)
                    {
                        TitleInfo = "Device is switched off.";
                        IsBtnHideMO = false;
                    }
                    else
                    {
                        TitleInfo = "Operation failed.";
                        ErrorText = String.Empty;
                        if (error != null)
                        {
                            Exceptions.ExcExplorer ee = new Exceptions.ExcExplorer(error);
                            ErrorText = ee.FullDebug;
                        }
                        // The hide button appears only when failure produced error text.
                        IsBtnHideMO = !String.IsNullOrEmpty(ErrorText);
                    }
                }
                // When there is no hide button, a background thread clears IsMoreInfo after ten
                // seconds. If isSuccec is null, IsBtnHideMO keeps its earlier value.
                if (!IsBtnHideMO)
                {
                    new Thread(() =>
                    {
                        Thread.Sleep(10000);
                        IsMoreInfo = false;
                    }).Start();
                }
            });
        }

        private void ChannelAdjustment()
        {
            // Binds the same adjustment view model created in the constructor.
            Content = new ChannelAdjustmentView { DataContext = sgxSensorAdjustmentVM };
            CanBack = true;
        }
    }
}
