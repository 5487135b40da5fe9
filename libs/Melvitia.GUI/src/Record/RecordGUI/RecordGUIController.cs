using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Melvitia.Record.RecordGUI.Views;
using Melvitia.RecordCodecs;

namespace Melvitia.Record.RecordGUI
{
    /// <summary>
    /// Shows the decoded records of a file: each channel's records with their times. The
    /// controllers of the device families derive from it.
    /// </summary>
    public class RecordGUIController
    {
        #region Properties
        /// <summary>The records shown.</summary>
        public RecordData RecordData { get; private set; }

        /// <summary>Where the records come from (the file's name).</summary>
        public string SourceName { get; private set; }

        /// <summary>The channels of the records' devices, in their order.</summary>
        public List<RecordDataChannel> Channels { get; private set; }

        /// <summary>The view of the records (DataContext: this controller).</summary>
        public FrameworkElement View { get; private set; }

        /// <summary>The dispatcher of the window that shows the view.</summary>
        protected Dispatcher Dispatcher { get; private set; }

        /// <summary>The program's data (company, device names, culture).</summary>
        protected VisionDataModel.VisionDataModel VisionData { get; private set; }

        /// <summary>Shows a long command's state in the item that holds the view: a text while it runs, null when done.</summary>
        protected IProgress<string> CommandState { get; private set; }

        /// <summary>The program's data folder, where exports of the records go.</summary>
        protected string DataFolder { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Shows recordData from sourceName; the view is made on the thread of dispatcher.
        /// </summary>
        public RecordGUIController(RecordData recordData, Dispatcher dispatcher, string sourceName, VisionDataModel.VisionDataModel visionData,
            IProgress<string> commandState, string dataFolder)
        {
            RecordData = recordData;
            SourceName = sourceName;
            Channels = recordData.Devices.SelectMany(d => d.Channels).ToList();
            Dispatcher = dispatcher;
            VisionData = visionData;
            CommandState = commandState;
            DataFolder = dataFolder;
            View = dispatcher.Invoke(() => new RecordsView { DataContext = this });
        }
        #endregion
    }
}
