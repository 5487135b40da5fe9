/*
 * Ties a multilogger's display to its device view model. The constructor builds the two tabs
 * around the inherited displayController and turns the controller's erase, refresh, mute and
 * deactivate requests into calls on the device. Where the device call takes a tab, it is given the
 * display tab. LogToDisplayProcess and LogoutToDisplayProcess attach and detach the same two
 * handlers as a pair. While attached, each reading updates the controller and then the device's
 * channel settings, and each min/max time-mark event is passed to the controller.
 */
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.MultiLoggers;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels.MultiLoggers
{
    /// <summary>
    /// The display of a multilogger: its home and live display tabs; the readings go to the display
    /// and to the device's channels, the time marks of the minimum and maximum to the display; the
    /// display's clearing, muting and deactivating go to the device, behind its PIN.
    /// </summary>
    internal class MultiLoggerDisplayViewModel : DisplayViewModel
    {
        #region Properties
        /// <summary>
        /// The cast relies on the owner being the MultiLoggerViewModel passed to the constructor;
        /// any other owner throws InvalidCastException on first use.
        /// </summary>
        private MultiLoggerViewModel Device { get { return (MultiLoggerViewModel)OwnerDeviceViewModel; } }
        #endregion

        #region Constructors
        public MultiLoggerDisplayViewModel(MultiLoggerViewModel deviceViewModel, DisplaySettingsModel aDisplaySettingsModel)
            : base(deviceViewModel, aDisplaySettingsModel)
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true) { HeaderTitle = StrLocal.FixMainTabHeaderDisplayHome });
            // The display tab starts selected, and the handlers below capture it so the device
            // calls receive this tab rather than the home tab.
            var display = new SimpleTabItemViewModel(DesktopItemTypeEnum.Display, displayController.View, false) { HeaderTitle = StrLocal.FixMainTabHeaderDisplay, IsSelected = true };
            AddTabItem(display);

            // e.ChannelsNumber is passed to the device as received; these lambdas are attached
            // once per instance and this class never detaches them.
            displayController.EraseMinMaxValuesDelegate += (sender, e) => Device.ResetMinMaxValues(e.ChannelsNumber, display);
            displayController.RefreshMinMaxTimeMarkDelegate += (sender, e) => Device.RefreshMinMaxTimeMark();
            displayController.MuteDelegate += (sender, e) => Device.Mute(display);
            displayController.DeactivateMemoryAlarmDelegate += (sender, e) => Device.DeactivateMemoryAlarm(display);
        }
        #endregion

        #region Methods
        protected override void LogToDisplayProcess()
        {
            // Attached together with the removal below; an unmatched second call would attach each
            // handler again, so every reading would be handled twice.
            Display.NewDisplayDataEvent += Display_NewDisplayDataEvent;
            Device.NewMinMaxTimeMarksEvent += Device_NewMinMaxTimeMarksEvent;
        }

        protected override void LogoutToDisplayProcess()
        {
            // Removal works because the handlers are method groups equal to the ones added, unlike
            // the lambdas in the constructor.
            Display.NewDisplayDataEvent -= Display_NewDisplayDataEvent;
            Device.NewMinMaxTimeMarksEvent -= Device_NewMinMaxTimeMarksEvent;
        }

        private void Display_NewDisplayDataEvent(object sender, DisplayProcessEventArgs e)
        {
            // A direct cast: any event args type other than MultiloggerDisplayProcessEventArgs
            // from Display throws InvalidCastException here.
            var reading = (MultiloggerDisplayProcessEventArgs)e;
            // The controller is fed first, with the PC time from the base args, and only then does
            // the device take the reading's channel settings.
            displayController.NewDisplayData(reading.Configuration, reading.CurrentMeasuredData, e.CurrentMeasuredPCTime);
            Device.SetChannelsSettings(reading);
        }

        private void Device_NewMinMaxTimeMarksEvent(object sender, NewMinMaxTimeMarksEventArg e)
        {
            displayController.NewMinMaxTimeMarks(e.DeviceSerialNumber, e.Data);
        }
        #endregion
    }
}
