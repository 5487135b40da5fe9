using Melvitia.Configuration.Types.Multilogger;
using Melvitia.CommService.Common.OperationThreads.Multilogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Carries the multilogger configuration together with the current measured data, so a handler
    /// can format the readings against their channel settings.
    /// </summary>
    public class DisplayProccesEventArgs : System.EventArgs
    {
        #region Propertis

        public ConfigurationMultiLogger Configuration { get; set; }

        public MultiloggerReadCurrentMeasuredDataResponseData CurrentMeasuredData { get; set; }

        #endregion Properties
    }
}
