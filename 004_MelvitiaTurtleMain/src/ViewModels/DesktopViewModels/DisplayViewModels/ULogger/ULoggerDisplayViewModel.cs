/*
 * Shows live readings from a ULogger device and routes user actions from the display back to the
 * device. The constructor adds a home tab and a selected display tab. It then pushes the
 * temperature unit and computed quantities from the global program settings into the display
 * controller. Finally it wires the controller's erase-min/max, mute and deactivate-memory-alarm
 * requests to the owning ULogger view model. New data arrive through the Display event that the
 * LogToDisplayProcess/LogoutToDisplayProcess pair subscribes and unsubscribes. The handler
 * forwards each update's configuration, measured data and PC timestamp to the controller.
 */
using System.Linq;
using Melvitia.Configuration.Types;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.ULogger;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.MultiLoggers;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels.ULogger
{
    internal class ULoggerDisplayViewModel : DisplayViewModel
    {
        #region Constructor
        public ULoggerDisplayViewModel(ULoggerViewModel deviceViewModel, DisplaySettingsModel aDisplaySettingsModel)
            : base(deviceViewModel, aDisplaySettingsModel)
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true)
                       {
                           HeaderTitle = StrLocal.FixMainTabHeaderDisplayHome
                       });

            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Display, displayController.View, false)
                       {
                           HeaderTitle = StrLocal.FixMainTabHeaderDisplay,
                           IsSelected = true
                       });

            // Settings are applied once the display tab is in place, before any controller
            // requests are wired.
            SetSpecialSettings();
            // The channel number carried by the controller's event args decides which min/max
            // values the device view model resets.
            displayController.EraseMinMaxValuesDelegate += (sender, e) =>
                                                           {
                                                               (OwnerDeviceViewModel as ULoggerViewModel).ResetMinMaxValues(e.ChannelsNumber);
                                                           };

            // Mute and memory-alarm deactivation carry no data from the event args, only the
            // request itself.
            displayController.MuteDelegate += (sender, e) => { (OwnerDeviceViewModel as ULoggerViewModel).Mute(); };

            displayController.DeactivateMemoryAlarmDelegate += (sender, e) => { (OwnerDeviceViewModel as ULoggerViewModel).DeactivateMemoryAlarm(); };
        }
        #endregion Constructor

        /// <summary>
        /// Reads both values from the ULogger entry of the program settings and tags them with
        /// DevType.ULogger, so the controller applies them for this device type.
        /// </summary>
        internal void SetSpecialSettings()
        {
            var tempUnitAndCompQuantitySettings = new TempUnitAndCompQuantitySettings
                                                  {
                                                      TemperatureUnit =
                                                          ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.UloggerProperties.DeviceTempUnitAndCompQuantitySettModel.TemperatureUnit,
                                                      ComputedQuantities =
                                                          ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.UloggerProperties.DeviceTempUnitAndCompQuantitySettModel.ComputedQuantities.ToList()
                                                  };

            displayController.SetSpecialSettings(DevType.ULogger, tempUnitAndCompQuantitySettings);
        }

        protected override void LogoutToDisplayProcess()
        {
            // Removing the same method group that LogToDisplayProcess added is what makes the
            // unsubscribe match.
            Display.NewDisplayDataEvent -= Display_NewDisplayDataEvent;
        }

        protected override void LogToDisplayProcess()
        {
            Display.NewDisplayDataEvent += Display_NewDisplayDataEvent;
        }

        #region EVENT_HANDLERS
        private void Display_NewDisplayDataEvent(object sender, DisplayProcessEventArgs e)
        {
            // The configuration and measured data come from the ULogger-specific args, while the
            // timestamp comes from the base args.
            var eventArgs = e as ULoggerDisplayProcessEventArgs;

            // The null-conditional call only guards a missing displayController, not missing event
            // args.
            displayController?.NewDisplayData(eventArgs.Configuration, eventArgs.CurrentMeasuredData, e.CurrentMeasuredPCTime);
        }
        #endregion EVENT_HANDLERS
    }
}
