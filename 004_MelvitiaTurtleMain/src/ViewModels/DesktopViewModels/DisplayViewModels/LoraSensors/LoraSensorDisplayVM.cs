/*
 * Shows live readings from a LoRa sensor device. The constructor adds a home tab and a display
 * tab, and the display tab, which shows the display controller's view, opens selected.
 * LogToDisplayProcess and LogoutToDisplayProcess attach and detach one handler on the Display's
 * new-data event. That handler passes the owning device's info, the measured data and the PC
 * timestamp to the display controller.
 */
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.MultiLoggers;
using Melvitia.Turtle.Main.Resources;


namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels.LoraSensors
{
    class LoraSensorDisplayVM : DisplayViewModel
    {
        public LoraSensorDisplayVM(LoraSensorViewModel deviceViewModel, DisplaySettingsModel aDisplaySettingsModel)
            : base(deviceViewModel, aDisplaySettingsModel)
        {
            // The home tab is added first, ahead of the display tab.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderDisplayHome
            });

            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Display, displayController.View, false)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderDisplay,
                IsSelected = true
            });
        }

        protected override void LogoutToDisplayProcess()
        {
            // The handler is removed by the same method group that LogToDisplayProcess added, so
            // the two delegates match.
            Display.NewDisplayDataEvent -= Display_NewDisplayDataEvent;
        }

        protected override void LogToDisplayProcess()
        {
            Display.NewDisplayDataEvent += Display_NewDisplayDataEvent;
        }

        private void Display_NewDisplayDataEvent(object sender, Melvitia.Turtle.Main.CommToService.Processes.DisplayProcessEventArgs e)
        {
            // With `as`, a payload of any other type gives null, and that null is passed on
            // unchanged.
            var measuredData = e.CurrentMeasuredData as LoraSensorReadCurrentMeasuredDataResponseData;

            displayController.NewDisplayData(OwnerDeviceViewModel.DeviceInfoData, measuredData, e.CurrentMeasuredPCTime);


        }
    }
}
