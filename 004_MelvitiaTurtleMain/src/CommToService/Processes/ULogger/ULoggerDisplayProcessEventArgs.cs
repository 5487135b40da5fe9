/*
 * Extends the display event data with the ULogger configuration needed to decode the attached
 * reading.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    public class ULoggerDisplayProcessEventArgs : DisplayProcessEventArgs
    {
        public ConfigurationULogger Configuration { get; set; }
    }
}
