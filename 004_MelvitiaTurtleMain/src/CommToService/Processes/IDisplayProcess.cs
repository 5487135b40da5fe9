using Melvitia.Configuration.Types;
using System;
using Melvitia.Display.Models;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
    /// <summary>
    /// Interface for device processes with displaying.
    /// </summary>
    public interface IDisplayProcess
    {
        /// <summary>
        /// Device configuration.
        /// </summary>
        ConfigurationWithConfNumber Configuration { get; set; }

        /// <summary>
        /// Display setting. Display interval and display channels.
        /// </summary>
        DeviceDisplaySettingsModel DisplaySettings { get; set; }

        /// <summary>
        /// Fired when display has new values.
        /// </summary>
        event EventHandler<DisplayProcessEventArgs> NewDisplayDataEvent;

        /// <summary>
        /// Have process subscribers to events?
        /// </summary>
        bool HasListeners { get; }

        /// <summary>
        /// Display value/s now.
        /// </summary>
        void GetValueNow();
    }
}
