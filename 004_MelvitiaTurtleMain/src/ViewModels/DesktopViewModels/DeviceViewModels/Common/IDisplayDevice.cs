using Melvitia.Turtle.Main.CommToService.Processes;
using System.Collections.ObjectModel;
using System.Collections;
using Melvitia.Turtle.Main.Models;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    public interface IDisplayDevice
    {
        /// <summary>
        /// Get display part view model.
        /// </summary>
        DisplayDevice DisplayPart { get; }

        /// <summary>
        /// Get Display  proccess.
        /// </summary>
        IDisplayProcess DisplayProcess { get; set; }

        /// <summary>
        /// Display settings shared by the device.
        /// </summary>
        CommonDisplaySettingsModel CommonDisplaySettingsModel { get; set; }

        /// <summary>
        /// Is device connected to display process.
        /// </summary>
        bool IsDisplay { get; }

        /// <summary>
        /// Have process any listener - display, config with alarms ...?.
        /// </summary>
        bool HasListeners { get; }

        /// <summary>
        /// Display desktop tab item.
        /// </summary>
        ForeignTabItemViewModel DisplayDesktop { get; }

        /// <summary>
        /// Remove from display process.
        /// </summary>
        void RemoveDisplay();

        /// <summary>
        /// Start display.
        /// </summary>
        void StartDisplay(DisplaysRootViewModel parentItem);

        /// <summary>
        /// Get specific type of process.
        /// </summary>
        /// <returns>process</returns>
        IDisplayProcess GetSpecificDisplayProcess();

        /// <summary>
        /// Get specific type displaying window view model.
        /// </summary>
        /// <returns>displaying window view model</returns>
        DisplayViewModel GetDisplayViewModel();
        /// <summary>
        /// Raised when the display process delivers new values.
        /// </summary>
        event System.EventHandler<DisplayProcessEventArgs> NewDisplayDataEvent;

        /// <summary>
        /// Device displaying command holder.
        /// </summary>
        System.Windows.Input.ICommand DisplayCommand { get; }


        #region UzdílneMemberkyAbyStarPasělKomunikačnímObject

        /// <summary>
        /// Device start displaying command holder.
        /// </summary>
        System.Windows.Input.ICommand StartDisplayCommand { get; }
        /// <summary>
        /// Members below expose state the display process needs.
        /// </summary>
        bool NewDisplay { get; set; }
        bool IsCustomDisplay { get; set; }
        ObservableCollection<ChannelDisplayModel> ChannelsSettings { get; set; }
        /// <summary>
        /// Resets minimum and maximum values only for channels whose bit is set.
        /// </summary>
        void ResetMinMaxValues(BitArray channels);
        #endregion

    }
}
