using System;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
    /// <summary>
    /// Interface for devices with editing mode.
    /// </summary>
    public interface IConfigurationWithEditModeProcess
    {
        /// <summary>
        /// Requests to write configuration to device.
        /// </summary>
        bool WantToWriteConf { get; }

        /// <summary>
        /// Device is in edit mode.
        /// </summary>
        bool IsEditMode { get;}

        /// <summary>
        /// Fires before switch to edit mode. (
        /// Don't fire event if is device started with edit conf process in host PC mode!)
        /// </summary>
        event ProccesStartEditedEventHandler StartEditedEvent;
    }

    /// <summary>
    /// Delegate for fire event start edited.
    /// </summary>
    /// <param name="source">process witch event fire</param>
    /// <param name="e">process operation error</param>
    public delegate void ProccesStartEditedEventHandler(object source, ProcessStartEditModeCompletedEventArgs e);
}
