/*
 * Base class for a display tied to a single device; subclasses define how it subscribes to and
 * unsubscribes from the device's display process. The constructor checks its arguments and builds
 * a DisplayController. It wires logging and the settings view events, then calls
 * LogToDisplayProcess. Dispose calls LogoutToDisplayProcess before disposing the controller. Two
 * summary strings describe the refresh interval and graph range by looking each value up in the
 * settings view model.
 */
using System;
using System.Windows.Input;

using Melvitia.Display.Models;
using Melvitia.Display.ViewModels;
using Melvitia.Display.Views;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews;
using Melvitia.Display;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels
{
    public abstract class DisplayViewModel : BaseOnDeviceViewModel
    {
        protected DisplaySettingsModel displaySettingsModel;
        protected SettingsViewModel settingsViewModel;
        protected DisplayController displayController;
        
        public string GetRefreshIntervalInfo
        {
            get
            {
                string value;
                // Looks up the shared Refresh value, read through a cast to
                // CommonDisplaySettingsModel, in the refresh-interval labels. A value with no
                // label is shown raw inside the invalid-value message.
                if (settingsViewModel.GetRefreshIntervals.TryGetValue((displaySettingsModel as CommonDisplaySettingsModel).DeviceDisplaySettingsModel.SharedSettings.Refresh, out value))
                    return value;
                else
                    return string.Format(StrLocal.FmtMainInvalidValue, (displaySettingsModel as CommonDisplaySettingsModel).DeviceDisplaySettingsModel.SharedSettings.Refresh);                
            }
        }

        public string GetGraphRangeInfo
        {
            get
            {
                string value;
                // Same lookup for the graph range, falling back to the invalid-value message with
                // the raw value.
                if (settingsViewModel.GetGraphRanges.TryGetValue(displaySettingsModel.GraphRange, out value))
                    return value;
                else
                    return string.Format(StrLocal.FmtMainInvalidValue, displaySettingsModel.GraphRange);
            }
        }

        public IDisplayDevice Display
        {
            get { return OwnerDeviceViewModel as IDisplayDevice; }
        }

        public DisplayViewModel(DeviceViewModel deviceViewModel, DisplaySettingsModel aDisplaySettingsModel) 
        {
            // A null deviceViewModel also fails this type test, so it raises ArgumentException
            // here.
            if (!(deviceViewModel is IDisplayDevice))
                throw new ArgumentException("DeviceViewModel", "Parameter must implement IDisplay");

            if (deviceViewModel == null)
                throw new ArgumentNullException("DeviceViewModel", "Display must be asociate with deviceViewModel.");

            OwnerDeviceViewModel = deviceViewModel;

            if (aDisplaySettingsModel == null)
                throw new ArgumentNullException("DisplaySettingsModel");

            displaySettingsModel = aDisplaySettingsModel;
            displayController = new DisplayController(System.Windows.Application.Current.Dispatcher, displaySettingsModel, App.VisionData);
            displayController.LogMessageEvent += delegate(object sender1, LogMessageEventArgs e1)
            {
                string message = e1.Message;

                if (e1.Exception != null)
                    message += " \n" + new ExcExplorer(e1.Exception).FullDebug;

                    FileLog.Instance.Append(e1.LogType, message);
            };

            // Close removes the intervals settings tab. Apply refreshes both summary properties
            // and then removes that tab.
            settingsViewModel = displayController.SettingsViewModel;
            settingsViewModel.CloseSettingsEvent += (object sender, EventArgs e) => { CloseSettingsTab(); };
            settingsViewModel.ApplySettingsEvent += (object sender, EventArgs e) => { ApplySettings(); };

            // This virtual call runs before any subclass constructor body, so an override can rely
            // only on base state and on subclass field initializers.
            LogToDisplayProcess();

            initCommand();
        }

        protected abstract void LogToDisplayProcess();

        protected abstract void LogoutToDisplayProcess();

        #region Commands

        public ICommand CloseDisplayCommand { get; private set; }
        public ICommand DisplaySettingsCommand { get; private set; }
        private void initCommand()
        {
            CloseDisplayCommand = new RelayCommand((o) => { CloseDisplay(); });
            DisplaySettingsCommand = new RelayCommand((o) => { EditDisplaySettings(); });            
        }

        #endregion

        #region Action
        internal virtual void CloseDisplay()
        {
            // Skips RemoveDisplay while the view model is being disposed, then selects the parent.
            if (!IsDisposing)
                Display.RemoveDisplay();

            if (Parent != null)
                Parent.IsSelected = true;            
        }
        #endregion

        private void EditDisplaySettings()
        {
            // Keeps a single settings tab of this type and reuses it if it is already open.
            TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.DisplaySettingsIntervals);
            if (tab == null)
            {
                AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.DisplaySettingsIntervals, 
                                                      new SettingsView { DataContext = settingsViewModel }, true)
                {
                    HeaderTitle = StrLocal.FixMainTabHeaderCustomDisplaySettings1,
                    IsSelected = true
                });
            }
            else
                SelectedTab = tab;
        }


        private void CloseSettingsTab()
        {
            TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.DisplaySettingsIntervals);
            if (tab != null)
                RemoveTabItem(tab);
        }

        private void ApplySettings()
        {
            OnPropertyChanged("GetRefreshIntervalInfo");
            OnPropertyChanged("GetGraphRangeInfo");
            CloseSettingsTab();
        }

        public override void Dispose()
        {
            // Unsubscribing before disposing the controller keeps device data from reaching a
            // disposed controller.
            LogoutToDisplayProcess();
            displayController.Dispose();

            base.Dispose();
        }
    }
}
