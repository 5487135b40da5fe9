using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Common process of a multilogger: sets its view model.
    /// </summary>
    public abstract class CommonProcess : Process
    {
        #region Properties
        /// <summary>
        /// The multilogger's view model.
        /// </summary>
        protected MultiLoggerViewModel MultiLoggerVM
        {
            get { return deviceVM as MultiLoggerViewModel; }
        }
        #endregion

        #region Constructors
        public CommonProcess(MultiLoggerViewModel multiLoggerViewModel) : base(multiLoggerViewModel) { }
        #endregion

        #region Methods
        /// <summary>
        /// The multilogger's configuration: the one its view model holds, else pages 1 to 4 read
        /// from the device, decoded and given to the view model now; null (StopByError unless
        /// stopped) when it can't be had.
        /// </summary>
        protected ConfigurationMultiLogger ReadConfigurationFirst()
        {
            ConfigurationMultiLogger configuration = deviceVM.DeviceInfoData as ConfigurationMultiLogger;
            if (configuration != null || IsStopping)
                return configuration;

            ActualOperation = new ReadConfigurationOperation(deviceVM, new MultiloggerReadConfRequestData { PagesMask = EepromSectionsEnum.page1_4.GetPageFlags() });
            ActualOperation.Start();
            configuration = MultiLoggerVM.Decode(ActualOperation.ResultData as MultiloggerReadConfResponseData, EepromSectionsEnum.page1_4);
            if (configuration == null)
                StopByError = !IsStopping;
            else
                deviceVM.DeviceInfoData = configuration;
            return configuration;
        }
        #endregion
    }
}
