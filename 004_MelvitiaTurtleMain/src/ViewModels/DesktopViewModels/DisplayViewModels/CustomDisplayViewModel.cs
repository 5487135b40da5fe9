/*
 * Shows live data from several devices in one user-assembled display and sends that display's
 * reset requests back to the devices. The view model builds a DisplayController from the custom
 * display settings. It subscribes to the display-data and min/max time-mark events of each listed
 * device found in the device container, and forwards those events into the controller. When the
 * controller asks to reset min/max values or refresh time marks, the request goes back to the
 * device with the matching serial number. It manages the Home, Display and settings tabs. Dispose
 * detaches the device events before disposing the controller.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display;
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels;
using Melvitia.Display.Views;
using Melvitia.Exceptions;
using Melvitia.GUICompoment.GUICompomentBasic.Wizard;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels
{
    public class CustomDisplayViewModel : ItemViewModel
    {
        #region Fields and Properties
        /// <summary>
        /// Taken from the controller in the constructor, so the settings tab and the controller
        /// share one settings instance.
        /// </summary>
        public SettingsViewModel SettingsViewModel { get; private set; }        
        DisplayController displayController;
        public DisplayController DisplayController
        {
            get { return displayController; }
            set { displayController = value; }
        }

        string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                    // Keeps the Display tab header equal to Name, which relies on the Display tab
                    // added in the constructor.
                    GetDesktopByType(DesktopItemTypeEnum.Display).HeaderTitle = value;
                }
            }
        }
        #endregion

        public CustomDisplayViewModel(CustomDisplaySettingsModel aCustomDisplaySettingsModel)
        {
            // The controller is bound to the UI dispatcher and fed the shared App.VisionData
            // together with these settings.
            displayController = new DisplayController(Application.Current.Dispatcher, aCustomDisplaySettingsModel, App.VisionData);
            // Each controller log message goes to the file log, with the exception's full debug
            // text appended after a newline when one is attached.
            displayController.LogMessageEvent += delegate(object sender1, LogMessageEventArgs e1)
            {
                string message = e1.Message;

                if (e1.Exception != null)               
                    message += " \n" + new ExcExplorer(e1.Exception).FullDebug;

                FileLog.Instance.Append(e1.LogType, message);
            };

            // Detaching before re-attaching lets the handler set follow the device list now in the
            // settings, so devices dropped from the settings stop feeding this display.
            aCustomDisplaySettingsModel.ChangeSettingsEvent += delegate(object sender, EventArgs e) 
            {
                LogoutEventNewDisplayData();
                LogEventNewDisplayData();
            };

            // Initial subscription to the devices listed when the view model is built.
            LogEventNewDisplayData();

            DisplayController.EraseMinMaxValuesDelegate += (object sender, Display.Models.EraseMinMaxValuesEventArgs e) =>
            {               
                // A serial number that matches no device in the container leaves the reset request
                // ignored.
                DeviceViewModel dvm = ManageDeviceViewModelContainer.Instance.Devices.GetDevices().FirstOrDefault(device => device.SerialNumber == e.DeviceSerialNumber);
                if (dvm != null)
                {
                    if (dvm is MultiLoggerViewModel)
                    {                        
                        // When the multilogger has PIN protection, the reset only runs from the OK
                        // callback of a PIN dialog shown on the Display tab; Cancel does nothing.
                        // The configuration is read first where the device holds none yet.
                        ((MultiLoggerViewModel)dvm).WithConfiguration(conf =>
                        {
                        if (conf.DeactPINProtection)
                        {
                            TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.Display);

                            PINDialogViewModel pdvm = new PINDialogViewModel(StrLocal.FixMainDlgPIN2Title,
                                                                             string.Format(StrLocal.FmtMainDlgPIN2Message, dvm.Desc),
                                                                             conf.DeactPIN,
                                                                             delegate (object o1) { }, //  Cancel
                                                                             delegate (object o2) 
                                                                             {                                                                                 
                                                                                 ((MultiLoggerViewModel)dvm).ResetMinMaxValues(e.ChannelsNumber);
                                                                             } //  OK
                                                                             );
                            tab.Dialog = pdvm;
                        }
                        else
                        {                            
                            ((MultiLoggerViewModel)dvm).ResetMinMaxValues(e.ChannelsNumber);
                        }
                        });
                    }
                    else
                        (dvm as IDisplayDevice).ResetMinMaxValues(e.ChannelsNumber);
                }
            };

            DisplayController.RefreshMinMaxTimeMarkDelegate += (object sender, DeviceEventArgs e) =>
            {
                DeviceViewModel dvm = ManageDeviceViewModelContainer.Instance.Devices.GetDevices().FirstOrDefault(device => device.SerialNumber == e.DeviceSerialNumber);
                // Only multiloggers keep min/max time marks, so requests for any other device type
                // are dropped.
                if (dvm != null && dvm is MultiLoggerViewModel)                
                    (dvm as MultiLoggerViewModel).RefreshMinMaxTimeMark();
                
            };

            SettingsViewModel = displayController.SettingsViewModel;           
            // Close and Apply from the settings view both remove the intervals settings tab, and
            // Apply first refreshes the summary bindings.
            SettingsViewModel.CloseSettingsEvent += (object sender, EventArgs e) => { CloseSettingsTab(); };
            SettingsViewModel.ApplySettingsEvent += (object sender, EventArgs e) => { ApplySettings(); };

            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new CustomDisplayHomePnl(), true)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderCustomDisplayHome
            });

            // The Display tab hosts the controller's own view and starts selected, so the display
            // is shown first.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Display, DisplayController.View, false)
            {
                HeaderTitle = Name,
                IsSelected = true,                
            });

                 
            initCommands();

        }

        #region Commands
        public ICommand RemoveCommand { get; private set; }
        public ICommand EditSettingsChannelsCommand { get; private set; }
        public ICommand EditSettingsIntervalsCommand { get; private set; }
        private void initCommands()
        {
            // Each command ignores its parameter.
            RemoveCommand = new RelayCommand((o) => { RemoveCustomDisplay(); });
            EditSettingsChannelsCommand = new RelayCommand((o) => { EditSettingsChannels(); });
            EditSettingsIntervalsCommand = new RelayCommand((o) => { EditSettingsIntervals(); });            
        }

        #endregion

        private void CloseSettingsTab()
        {
            // Finds the tab by type, so it does nothing when the intervals settings tab is not
            // open.
            TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.DisplaySettingsIntervals);
            if (tab != null)
                RemoveTabItem(tab);            
        }

        private void ApplySettings()
        {                       
            // Raises change notifications under these two names before closing the settings tab,
            // so any bindings on them read their values again.
            OnPropertyChanged("GetRefreshIntervalInfo");
            OnPropertyChanged("GetGraphRangeInfo");
            CloseSettingsTab();
        }

        /// <summary>
        /// Chooses the configuration by sender type. A DisplayProcess sender carries it in
        /// MultiloggerDisplayProcessEventArgs, and any other sender is treated as a Process whose
        /// device view model supplies DeviceInfoData. The measured data and PC time then go to the
        /// controller together.
        /// </summary>
        public void DisplayProcess_NewDisplayData(object sender, DisplayProcessEventArgs e)
        {
            Configuration.Types.Configuration configuration = null;

            if (sender is DisplayProcess)
                configuration = (e as MultiloggerDisplayProcessEventArgs).Configuration;
            else
                configuration = (sender as Process).DeviceVM.DeviceInfoData;

            displayController.NewDisplayData(configuration, e.CurrentMeasuredData, e.CurrentMeasuredPCTime);
        }

        private void CustomDisplayViewModel_NewMinMaxTimeMarksEvent(object sender, Display.Models.NewMinMaxTimeMarksEventArg e)
        {
            // Time marks are passed on keyed by device serial number, so the controller can match
            // them to the device's channels.
            DisplayController.NewMinMaxTimeMarks(e.DeviceSerialNumber, e.Data);
        }

        #region CustomDisplay
        public void RemoveCustomDisplay()
        {
            // Removal needs a RootViewModel parent; with any other parent this does nothing.
            if (Parent is RootViewModel)
                (Parent as RootViewModel).RemoveViewModel(this);
        }
        #endregion

        #region EditSettings
        private void EditSettingsChannels()
        {
            // Only one channel-settings tab is kept open, and a second request just selects the
            // existing tab.
            TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.CustomDisplaySettingsChannels);
            if (tab == null)
            {
                (displayController.DisplaySettings as CustomDisplaySettingsModel).Name = Name;
                var wizardView = new WizardView()
                {
                    DataContext = new CustomDisplayDetailViewModel(Parent as RootViewModel, this, displayController.DisplaySettings as CustomDisplaySettingsModel)
                };
                AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.CustomDisplaySettingsChannels, wizardView, true)
                {
                    HeaderTitle = StrLocal.FixMainTabHeaderCustomDisplaySettings1,
                    IsSelected = true,
                    CanClose = true
                });
            }
            else
                SelectedTab = tab;
        }

        private void EditSettingsIntervals()
        {
            // Shares the DisplaySettingsIntervals tab type with CloseSettingsTab, which is how
            // Close and Apply find and remove this tab.
            TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.DisplaySettingsIntervals);
            if (tab == null)
            {
                AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.DisplaySettingsIntervals, 
                                                      new SettingsView {DataContext = SettingsViewModel }, true)
                {
                    HeaderTitle = StrLocal.FixMainTabHeaderCustomDisplaySettings1,
                    IsSelected = true
                });
            }
            else
                SelectedTab = tab;
        }
        #endregion

        private void LogEventNewDisplayData()
        {
            foreach (DeviceDisplaySettingsModel deviceDisplaySettings in (displayController.DisplaySettings as CustomDisplaySettingsModel).Devices)
            {
                // Matches devices by comparing each device's serial number with the configured
                // serial number converted through ToBCDInt. Listed devices that are not found, or
                // that do not implement IDisplayDevice, are skipped.
                DeviceViewModel dvm = ManageDeviceViewModelContainer.Instance.Devices.GetDevices().FirstOrDefault(device => device.SerialNumber == deviceDisplaySettings.Configuration.SerialNumber.ToBCDInt());
                if (dvm != null && dvm is IDisplayDevice)
                {
                    (dvm as IDisplayDevice).NewDisplayDataEvent += DisplayProcess_NewDisplayData;
                    if (dvm is MultiLoggerViewModel)
                        (dvm as MultiLoggerViewModel).NewMinMaxTimeMarksEvent += CustomDisplayViewModel_NewMinMaxTimeMarksEvent;
                }
            }
        }

        private void LogoutEventNewDisplayData()
        {
            // Walks every device in the container, not only the ones in the settings. It detaches
            // only from devices whose DisplayProcess is set.
            foreach (DeviceViewModel dvm in ManageDeviceViewModelContainer.Instance.Devices.GetDevices())
            {
                if (dvm is IDisplayDevice)
                {                                        
                    IDisplayDevice display = dvm as IDisplayDevice;
                    if (display.DisplayProcess != null)
                    {
                        display.NewDisplayDataEvent -= DisplayProcess_NewDisplayData;
                        if (dvm is MultiLoggerViewModel)
                            (dvm as MultiLoggerViewModel).NewMinMaxTimeMarksEvent -= CustomDisplayViewModel_NewMinMaxTimeMarksEvent;
                    }
                }
            }
        }

        public override void Dispose()
        {
            // Detaching first stops devices from calling into the controller after it is disposed.
            LogoutEventNewDisplayData();            
            displayController.Dispose();
            base.Dispose();
        }
    }
}
