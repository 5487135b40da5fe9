namespace Melvitia.Turtle.Main.CommToService.Processes
{
    /// <summary>
    /// Raised when a device has entered edit mode; NewConf says that the device holds another
    /// configuration than the one being edited, which then comes as the response data.
    /// </summary>
    public class ProcessStartEditModeCompletedEventArgs : ProcessCompletedEventArgs
    {
        public bool NewConf { get; set; }
    }
}
