/*
 * Event data for a multilogger display process, carrying the logger configuration and a typed view
 * of the measured data.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.CommService.Common.OperationThreads.Multilogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    public class MultiloggerDisplayProcessEventArgs : DisplayProcessEventArgs
    {
        #region Propertis

        public ConfigurationMultiLogger Configuration { get; set; }

        public new MultiloggerReadCurrentMeasuredDataResponseData CurrentMeasuredData
        {
            // Hides the base property; the as cast gives null, not an exception, when the base
            // holds another response type.
            get { return base.CurrentMeasuredData as MultiloggerReadCurrentMeasuredDataResponseData; }
            set { base.CurrentMeasuredData = value; }
        }

        #endregion Properties
    }
}
