using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    /// <summary>
    /// Common process: sets deviceVM reader
    /// </summary>
    public abstract class CommonProcess : Process
    {
        #region Properties

        /// <summary>
        /// DeviceVM reader
        /// </summary>
        protected ULoggerViewModel ULoggerVM
        {
            // Null when the base view model is not a ULoggerViewModel, so derived processes rely
            // on the constructor having received one.
            get { return deviceVM as ULoggerViewModel; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor: 
        /// sets deviceVM reader
        /// </summary>
        /// <param name="uLoggerViewModel"></param>
        public CommonProcess(ULoggerViewModel uLoggerViewModel) : base(uLoggerViewModel) { }
        #endregion

        /// <summary>
        /// Each device process supplies the body that runs on the process thread.
        /// </summary>
        protected abstract override void Work();
    }
}
