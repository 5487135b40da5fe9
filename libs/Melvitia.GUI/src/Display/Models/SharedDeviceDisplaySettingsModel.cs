using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Display.Models
{
    /// <summary>
    /// Display settings of a device that every display of the device shares (its own display
    /// and the custom displays that show some of its channels).
    /// </summary>
    public class SharedDeviceDisplaySettingsModel : ModelBase
    {
        #region Variables
        private ushort refresh;
        #endregion

        #region Properties
        /// <summary>
        /// How often the device's values are read, in seconds.
        /// </summary>
        public ushort Refresh
        {
            get { return refresh; }
            set
            {
                refresh = value;
                OnPropertyChanged("Refresh");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Settings with the refresh interval refresh.
        /// </summary>
        public SharedDeviceDisplaySettingsModel(ushort refresh)
        {
            this.refresh = refresh;
        }
        #endregion
    }
}
