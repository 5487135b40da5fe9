using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.MultiLoggersSevice
{
    /// <summary>
    /// View model for restore factory configuration
    /// </summary>
    public class RestoreFactoryConfigurationViewModel : RestoreConfigurationViewModel
    {
        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="aMultiLoggerViewModel">Multilogger view model</param>
        public RestoreFactoryConfigurationViewModel(MultiLoggerViewModel aMultiLoggerViewModel)
            : base(aMultiLoggerViewModel) { }

        /// <summary>
        /// Gets resotre type
        /// </summary>
        /// <returns>Restore type (file x factory conf)</returns>
        protected override RestoreConfigurationTypeEnum GetRestroreType()
        {
            return RestoreConfigurationTypeEnum.eeprom;
        }

        /// <summary>
        /// First step of restoring -get actual configuration
        /// </summary>
        protected override void FirstStepOfRestoring()
        {
            // The factory restore needs no file. It starts by reading the logger, and the data to
            // write is taken from that read in the completed handler.
            GetActualConfiguration();
        }
    }
}
