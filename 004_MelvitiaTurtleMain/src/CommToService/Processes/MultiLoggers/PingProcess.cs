using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Asks the multilogger to answer: its serial number goes to the view model, and so does its
    /// configuration where the view model holds none yet; the result holds its firmware.
    /// </summary>
    public class PingProcess : CommonProcess, IPingProcess
    {
        #region Variables
        private PingProcessCompletedEventArg completedData;
        #endregion

        #region Constructors
        public PingProcess(MultiLoggerViewModel multiLoggerViewModel) : base(multiLoggerViewModel) { }
        #endregion

        #region Methods
        protected override void Work()
        {
            ActualOperation = new PingOperation(deviceVM);
            ActualOperation.Start();
            MultiloggerPingResponseData ping = ActualOperation.ResultData as MultiloggerPingResponseData;
            if (ping == null)
            {
                StopByError = !IsStopping;
                return;
            }

            deviceVM.SerialNumber = ping.SerialNumber;
            completedData = new PingProcessCompletedEventArg(ping) { Firmware = new FirmwareMelvitiaType(ping.FW[0], ping.FW[1], ping.FW[2], ping.FW[3]) };
            ReadConfigurationFirst();
        }

        public override ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            return completedData;
        }
        #endregion

        /// <summary>
        /// Result of a multilogger's ping: its answer and firmware.
        /// </summary>
        public class PingProcessCompletedEventArg : ProcessCompletedEventArgs
        {
            public FirmwareMelvitiaType Firmware { get; set; }

            public PingProcessCompletedEventArg(MultiloggerPingResponseData responseData) : base(responseData) { }
        }
    }
}
