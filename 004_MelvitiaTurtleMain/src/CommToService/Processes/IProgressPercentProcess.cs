using Melvitia.Turtle.Main.CommToService.Operations;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
    /// <summary>
    /// For processes that report progress as a percentage through the operation's event.
    /// </summary>
    public interface IProgressPercentProcess
    {
        /// <summary>
        /// Fires when operation change percent statettus.
        /// </summary>
        event Operation.ProgressPercentEventHandler ProgressPercentEvent;
    }
}
