/*
 * Shows an opened RSLogger file's decoded records through RecordGUIController, adding nothing of
 * its own.
 */
using System;
using System.Windows.Threading;
using Melvitia.RecordCodecs;

namespace Melvitia.Record.RecordGUI
{
    /// <summary>
    /// Shows the records of a RSLogger file.
    /// </summary>
    public class RecordGUIRSLoggerController : RecordGUIController
    {
        #region Constructors
        /// <summary>
        /// Passes every argument unchanged to the base, which flattens the devices' channels into
        /// one list and makes the view with Dispatcher.Invoke before returning.
        /// </summary>
        public RecordGUIRSLoggerController(RecordData recordData, Dispatcher dispatcher, string sourceName, VisionDataModel.VisionDataModel visionData,
            IProgress<string> commandState, string dataFolder)
            : base(recordData, dispatcher, sourceName, visionData, commandState, dataFolder)
        {
        }
        #endregion
    }
}
