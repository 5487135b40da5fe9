using System;
using System.Windows.Threading;
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels;
using Melvitia.ServiceUtils.EventHandlers;

namespace Melvitia.Display
{
    /// <summary>
    /// Holds a display: its settings and the view model that edits them.
    /// </summary>
    public class DisplayController : IDisposable
    {
        #region Enums
        /// <summary>
        /// How a display shows its channels.
        /// </summary>
        public enum DisplayViewEnum
        {
            Table,
            Graph,
            Dashboard
        }
        #endregion

        #region Properties
        /// <summary>
        /// Settings of the display.
        /// </summary>
        public DisplaySettingsModel DisplaySettings { get; private set; }

        /// <summary>
        /// Edits the display's refresh interval and graph range.
        /// </summary>
        public SettingsViewModel SettingsViewModel { get; private set; }

        /// <summary>
        /// The dispatcher of the window that shows the display.
        /// </summary>
        protected Dispatcher Dispatcher { get; private set; }

        /// <summary>
        /// The program's data (company, device names, culture).
        /// </summary>
        protected VisionDataModel.VisionDataModel VisionData { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A display with displaySettings, shown in the window of dispatcher.
        /// </summary>
        public DisplayController(Dispatcher dispatcher, DisplaySettingsModel displaySettings, VisionDataModel.VisionDataModel visionData)
        {
            Dispatcher = dispatcher;
            DisplaySettings = displaySettings;
            VisionData = visionData;
            SettingsViewModel = new SettingsViewModel(displaySettings);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Passes a message of the display to the log.
        /// </summary>
        protected void OnLogMessage(LogMessageEventArgs e)
        {
            LogMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// The display is closed: nothing more is passed to the log.
        /// </summary>
        public void Dispose()
        {
            LogMessageEvent = null;
        }
        #endregion

        #region Events
        /// <summary>
        /// A message of the display for the log.
        /// </summary>
        public event LogMessageEventHandler LogMessageEvent;
        #endregion
    }
}
