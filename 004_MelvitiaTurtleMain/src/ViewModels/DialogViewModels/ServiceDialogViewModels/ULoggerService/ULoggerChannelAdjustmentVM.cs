/*
 * Sets up one ULogger channel's adjustment page on the AdjustmentVM base. Digital temperature and
 * humidity channels start a read while the page is built; every other channel type gets a fixed
 * panel and no reading. The overrides give the base the processes that read and write the probe's
 * EEPROM, the calibration panel bound to TRHAdjustmentVM, and which calibration points to set,
 * each split by IsHumidity.
 */
using System.Windows.Controls;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.ULoggerService
{
    /// <summary>
    /// A ULogger channel's page of the adjustment: a channel of the digital probe (temperature or
    /// humidity) has the probe's calibration read, edited and written (the probe's EEPROM in the
    /// service memory); any other channel cannot be adjusted here.
    /// </summary>
    internal class ULoggerChannelAdjustmentVM : AdjustmentVM
    {
        #region Properties
        /// <summary>The channel of the configuration read.</summary>
        public ChannelULogger ChannelData { get; private set; }

        /// <summary>The ULogger's configuration holds no channel adjustment.</summary>
        public override bool IsDeviceChannelToAdjustment { get { return false; } }

        private ULoggerViewModel ULoggerVM { get { return DeviceVM as ULoggerViewModel; } }

        /// <summary>
        /// Only the two trhDigiRH types count as humidity; the two trhDigiT types take the
        /// temperature branch of every override.
        /// </summary>
        private bool IsHumidity
        {
            get { return ChannelData.Type == ChannelTypeEnum.trhDigiRHInternal || ChannelData.Type == ChannelTypeEnum.trhDigiRHExternal; }
        }
        #endregion

        #region Constructors
        public ULoggerChannelAdjustmentVM(ULoggerViewModel uLoggerVM, ChannelULogger channel) : base(uLoggerVM)
        {
            // Set first, because the IsHumidity check in the next condition reads ChannelData.
            ChannelData = channel;
            // Four types qualify: internal and external digital humidity and temperature. ReadData
            // runs inside the constructor.
            if (IsHumidity || channel.Type == ChannelTypeEnum.trhDigiTInternal || channel.Type == ChannelTypeEnum.trhDigiTExternal)
            {
                ReadData();
            }
            else
            {
                // Any other type cannot be read, and a panel stands in for the calibration
                // content.
                CanRead = false;
                Content = new NoMiniDinProbePnl();
            }
        }
        #endregion

        #region Methods
        internal override Process GetReadEEPROMDigiSondProcess()
        {
            return new ReadEEPROMDigiSondProcess(ULoggerVM);
        }

        internal override Process GetWriteEEPROMDigiSondProcess(byte[] writeData)
        {
            return new WriteEEPROMDigiSondProcess(ULoggerVM, writeData);
        }

        internal override ContentControl GetCalibrationContentForDigiSond()
        {
            // The cast gives both branches of the conditional the type ContentControl, so either
            // panel can be returned.
            return IsHumidity ? new TRH_RHAdjustmentPnl { DataContext = TRHAdjustmentVM } : (ContentControl)new TRH_TAdjustmentPnl { DataContext = TRHAdjustmentVM };
        }

        internal override void SetCalibrationPointToWrite()
        {
            if (IsHumidity)
                TRHAdjustmentVM.SetRHCalibrationPoints();
            else
                TRHAdjustmentVM.SetTempCalibrationPoints();
        }
        #endregion
    }
}
