/*
 * Shows an opened Commeter file's decoded records through RecordGUIController, adding nothing of
 * its own.
 */
using System;
using System.Windows.Threading;
using Melvitia.RecordCodecs;

namespace Melvitia.Record.RecordGUI
{
    /// <summary>
    /// Shows the records of a Commeter file.
    /// </summary>
    public class RecordGUICommeterController : RecordGUIController
    {
        #region Constructors
        /// <summary>
        /// Passes every argument unchanged to the base, which lists the channels of all devices in
        /// order and builds RecordsView synchronously on the dispatcher's thread.
        /// </summary>
        public RecordGUICommeterController(RecordData recordData, Dispatcher dispatcher, string sourceName, VisionDataModel.VisionDataModel visionData,
            IProgress<string> commandState, string dataFolder)
            : base(recordData, dispatcher, sourceName, visionData, commandState, dataFolder)
        {
        }
        #endregion
    }
}
