using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melvitia.Display.Models;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Types;

namespace Melvitia.Display.ViewModels
{
    /// <summary>
    /// Edits a display's refresh interval and graph range; the display's settings change only
    /// when the edit is applied.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        #region Variables
        private readonly DisplaySettingsModel displaySettings;
        private ushort refreshInterval;
        private int graphRange;
        #endregion

        #region Properties
        /// <summary>
        /// The refresh intervals offered (longer ones for a device on batteries).
        /// </summary>
        public Dictionary<ushort, string> GetRefreshIntervals { get; private set; }

        /// <summary>
        /// The graph ranges offered.
        /// </summary>
        public Dictionary<int, string> GetGraphRanges { get; private set; }

        /// <summary>
        /// The refresh interval chosen, in seconds.
        /// </summary>
        public ushort RefreshInterval
        {
            get { return refreshInterval; }
            set
            {
                refreshInterval = value;
                OnPropertyChanged("RefreshInterval");
            }
        }

        /// <summary>
        /// The graph range chosen, in seconds.
        /// </summary>
        public int GraphRange
        {
            get { return graphRange; }
            set
            {
                graphRange = value;
                OnPropertyChanged("GraphRange");
            }
        }

        /// <summary>
        /// Applies the chosen values.
        /// </summary>
        public ICommand ApplyCommand { get; private set; }

        /// <summary>
        /// Closes the settings without applying.
        /// </summary>
        public ICommand CloseCommand { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Edits displaySettings, starting from their values.
        /// </summary>
        public SettingsViewModel(DisplaySettingsModel displaySettings)
        {
            this.displaySettings = displaySettings;
            RangesModel ranges = new RangesModel();
            DeviceDisplaySettingsModel device = (displaySettings as CommonDisplaySettingsModel)?.DeviceDisplaySettingsModel;
            GetRefreshIntervals = device != null && device.DevType == DevType.LoraSensor ? ranges.RefreshIntervalsBatteryDevices : ranges.RefreshIntervals;
            GetGraphRanges = ranges.GraphRanges;
            ApplyCommand = new RelayCommand(o => Apply(), null);
            CloseCommand = new RelayCommand(o => Close(), null);
            ReadSettings();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Stores the chosen values in the display's settings (the refresh interval in the
        /// device's shared settings) and raises ApplySettingsEvent.
        /// </summary>
        public void Apply()
        {
            displaySettings.GraphRange = GraphRange;
            if (displaySettings is CommonDisplaySettingsModel common)
                common.DeviceDisplaySettingsModel.SharedSettings.Refresh = RefreshInterval;
            ApplySettingsEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Drops the values chosen since the last apply and raises CloseSettingsEvent.
        /// </summary>
        public void Close()
        {
            ReadSettings();
            CloseSettingsEvent?.Invoke(this, EventArgs.Empty);
        }

        private void ReadSettings()
        {
            GraphRange = displaySettings.GraphRange;
            if (displaySettings is CommonDisplaySettingsModel common)
                RefreshInterval = common.DeviceDisplaySettingsModel.SharedSettings.Refresh;
        }
        #endregion

        #region Events
        /// <summary>
        /// The chosen values were applied.
        /// </summary>
        public event EventHandler ApplySettingsEvent;

        /// <summary>
        /// The settings are to be closed.
        /// </summary>
        public event EventHandler CloseSettingsEvent;
        #endregion
    }
}
