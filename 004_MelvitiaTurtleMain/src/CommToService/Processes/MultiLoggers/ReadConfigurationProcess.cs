using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using System.Diagnostics;
using System.Linq;
using Melvitia.CommService.Common.OperationThreads.Multilogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    ///  Represents Process for downloading configuration for multilogger devices,
    ///  with single passing event for progress downloading.
    /// </summary>
    class ReadConfigurationProcess : CommonProcess, IReadConfProcess, IProgressPercentProcess, IProcessWithReadConfiguratioOp
    {
        /// <summary>
        /// The chosen sections become the page mask of the request and are also returned with the
        /// result, so callers know which parts were read.
        /// </summary>
        private EepromSectionsEnum sections;
        /// <summary>
        /// Service mode is sent as the request to skip the serial number check at the start of
        /// communication.
        /// </summary>
        private bool isServiceMode;

        /// <summary>
        /// Create ReadConfigurationProcces.
        /// </summary>
        /// <param name="multiLoggerVM">Model for device for read configuration.</param>
        public ReadConfigurationProcess(MultiLoggerViewModel multiLoggerVM, EepromSectionsEnum sections)
            : base(multiLoggerVM)
        { 
            this.sections = sections;
            isServiceMode = false;
        }

        /// <summary>
        /// Use this overload to turn on service mode; the other constructor always leaves it off.
        /// </summary>
        public ReadConfigurationProcess(MultiLoggerViewModel multiLoggerVM,  EepromSectionsEnum sections, bool aIsServiceMode)
            : base(multiLoggerVM)
        {
            this.sections = sections;
            isServiceMode = aIsServiceMode;
        }

        /// <summary>
        /// Running reading configuration for active multiloger
        /// </summary>
        protected override void Work()
        {
            // A stop requested before work begins skips the read, so ActualOperation is not
            // replaced for this run.
            if (IsStopping == true)
            {
                return;
            }

            DownloadConfiguration();
        }

        /// <summary>
        /// Download configuration for active multilogger
        /// </summary>
        private void DownloadConfiguration()
        {
            // GetPageFlags turns the chosen sections into the page mask that the device reads.
            var arg = new MultiloggerReadConfRequestData
            {
                PagesMask = sections.GetPageFlags(),
                StartCommSNCheckSkipRequested = isServiceMode
            };

            ActualOperation = new ReadConfigurationOperation(deviceVM, arg);
            ActualOperation.ProgressPercentEvent += ActualizeProgress;
            // Start must finish before the error flag is checked and the handler removed.
            ActualOperation.Start();
            

            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }

            // Detaching the handler stops further progress from this operation reaching listeners.
            ActualOperation.ProgressPercentEvent -= ActualizeProgress;
        }

        /// <summary>
        /// Notification for percent of reading configuration is finished. 
        /// </summary>
        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;

        /// <summary>
        /// ReadConfigurationProcces notification for percent of reading configuration is finished.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActualizeProgress(object sender, Operation.ProgressPercentEventArgs e)
        {
            // Progress is passed on with this process as sender, so listeners can tell which
            // process it came from.
            if (ProgressPercentEvent != null)
            {
                ProgressPercentEvent(this, e);
            }
        }

        /// <summary>
        /// Returning result of ReadConfigurationProcces  
        /// </summary>
        /// <returns><see cref="ReadConfigurationProcess.ReadConfogurationProccesCompletedEventArg" /> {ReadConfigurationProcess.ReadConfogurationProccesCompletedEventArg}</returns>
        public override ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            // ActualOperation is read here, so this must only be called after Work has created an
            // operation; if Work returned early because of a stop, it is null or left over from an
            // earlier run.
            return new ReadConfogurationProccesCompletedEventArg(ActualOperation.ResultData, sections);
        }
        
        /// <summary>
        /// This adds the requested sections to the base result, so a handler can tell which parts
        /// of the configuration the response data holds.
        /// </summary>
        public class ReadConfogurationProccesCompletedEventArg : ProcessCompletedEventArgs
        {           
            /// <summary>
            /// Get a set value indicating Configurations name DTO to download in this ReadConfigurationProccesCompletedEventArg
            /// </summary>
            public EepromSectionsEnum Sections { get; set; }            

            /// <summary>
            /// Create variable of ReadConfogurationProccesCompletedEventArg with input parameters.
            /// </summary>
            /// <param name="responseData">Value indicating information for downloading operation from device.</param>
            /// <param name="sections">Value indicating EEPROM sections that were read.</param>
            public ReadConfogurationProccesCompletedEventArg(Melvitia.CommService.Common.OpResponseData responseData, EepromSectionsEnum sections)
                : base(responseData)
            {
                Sections = sections;
            }
        }
    }
}
