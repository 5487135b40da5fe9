using System;
using System.Xml.Serialization;
using System.Windows;

namespace Melvitia.Turtle.Main.Models
{
    /// <summary>
    /// The main window's size, position and state, serialized between sessions. The default is a
    /// 1024x768 window at (0,0).
    /// </summary>
    [Serializable]
    public class WindowSettings
    {
        #region Properties

        /// <summary>
        /// Current width of the main window.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Current heigth of the main window.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Current position (from top) of the main window.
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// Current position (from left) of the main window.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Current state (normal, maximized, minimized) of the main window.
        /// </summary>
        public WindowState State { get; set; }

        public bool IsMinimalizedManageDevicePanel { get; set; }

        #endregion //Properties

        #region Constructors

        public WindowSettings()
        {
            Width = 1024;
            Height = 768;
            Top = 0;
            Left = 0;
            State = WindowState.Normal;
            IsMinimalizedManageDevicePanel = false;
        }

        #endregion //Constructor
    }
}
