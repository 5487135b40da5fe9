using System.Collections.ObjectModel;
using System.Linq;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.ULoggerService
{
    /// <summary>
    /// The ULogger's channel adjustment: a page for each channel of the configuration read; the
    /// digital probe's channels are adjusted in the probe (ULoggerChannelAdjustmentVM).
    /// </summary>
    internal class ULoggerAdjustmentVM : DeviceAdjustmentVM<ULoggerChannelAdjustmentVM>
    {
        #region Variables
        private readonly ULoggerViewModel uLoggerVM;
        #endregion

        #region Properties
        /// <summary>The channels are known once the configuration is read.</summary>
        public bool CanProbeAdjustment { get { return uLoggerVM.DeviceInfoULogger != null; } }
        #endregion

        #region Constructors
        public ULoggerAdjustmentVM(ULoggerViewModel aULoggerVM)
        {
            uLoggerVM = aULoggerVM;
            if (CanProbeAdjustment)
            {
                Channels = new ObservableCollection<ULoggerChannelAdjustmentVM>(uLoggerVM.DeviceInfoULogger.Channels.Select(c => new ULoggerChannelAdjustmentVM(uLoggerVM, c)));
                SelectedChannel = Channels.FirstOrDefault();
            }
        }
        #endregion

        #region Methods
        /// <summary>The ULogger's configuration holds no channel adjustment: nothing to read.</summary>
        protected override void ReadAdjustmentDataFromConf()
        {
        }
        #endregion
    }
}
