using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.Record.RecordGUI;
using Melvitia.RecordCodecs;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Functions;
using Melvitia.Turtle.Main.Managers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM;
using Melvitia.Turtle.Main.Views.DesktopViews.FileViews;
using Melvitia.Turtle.Main.Views.DesktopViews.FileViews.ErrorViews;
using Melvitia.Types;
using Melvitia.VisionCommon;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels
{
    /// <summary>
    /// A records file opened in the files' tree or in the device that downloaded it (the kinds of
    /// file derive from it). Its configuration and records are decoded when it is shown; the
    /// records of a file not shown for a while are released (MemoryManager) and decoded again
    /// when it is shown.
    /// </summary>
    public abstract class FileViewModel : BaseOnDeviceViewModel, ICheckExportingData
    {
        #region Variables

        private bool isExist = true;
        private bool isLoading;
        private string errorText;
        private bool sendingData;
        private int sendingDataProgress;

        /// <summary>The file's content.</summary>
        protected MSXEntries msxEntries;

        /// <summary>The decoded records; null until shown and after they were released.</summary>
        protected RecordData recordData;

        /// <summary>Shows the records in the records tab.</summary>
        protected RecordGUIController recordGUIController;

        /// <summary>Shows the configuration in its tab.</summary>
        protected ConfigurationGUIController configurationGUI;

        /// <summary>The records tab, made by the kind of file.</summary>
        protected SimpleTabItemViewModel dataTab;

        /// <summary>The configuration decoded without errors.</summary>
        protected bool isValidConfiguration;

        #endregion

        #region Properties

        /// <summary>The file's full path.</summary>
        public string FilePath { get; private set; }

        /// <summary>The file's name, shown in the tree.</summary>
        public string Title
        {
            get { return Path.GetFileName(FilePath); }
        }

        /// <summary>False once the file is gone from the disk (ManagerDevice checks it every second).</summary>
        public bool IsExist
        {
            get { return isExist; }
            private set
            {
                if (isExist != value)
                {
                    isExist = value;
                    OnPropertyChanged(nameof(IsExist));
                }
            }
        }

        /// <summary>The configuration decoded from the file (InternalDecodeOnlyConf).</summary>
        public Melvitia.Configuration.Types.Configuration Configuration { get; protected set; }

        /// <summary>The file is of a ULogger U8415, which keeps no records.</summary>
        public bool IsU8415 { get; protected set; }

        /// <summary>The family of the device the file comes from.</summary>
        public abstract DevType DeviceType { get; }

        /// <summary>Why the records can't be shown (MSFilePnl).</summary>
        public string ErrorText
        {
            get { return errorText; }
            private set
            {
                errorText = value;
                OnPropertyChanged(nameof(ErrorText));
            }
        }

        /// <summary>Closes the file.</summary>
        public ICommand CloseFileCommand { get; private set; }

        /// <summary>The file's records are being exported to the database.</summary>
        public bool SendingData
        {
            get { return sendingData; }
            private set
            {
                sendingData = value;
                OnPropertyChanged(nameof(SendingData));
            }
        }

        /// <summary>How far the export has got, in percent.</summary>
        public int SendingDataProgress
        {
            get { return sendingDataProgress; }
            private set
            {
                sendingDataProgress = value;
                OnPropertyChanged(nameof(SendingDataProgress));
            }
        }

        /// <summary>Exports the file's records to the database (ExportToDB); a database not set leads to its settings.</summary>
        public ICommand ExportToDBCommand { get; private set; }

        /// <summary>
        /// The file is shown: selected in the tree or as the selected tab of its device. Selecting
        /// it decodes its records where they aren't in memory.
        /// </summary>
        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                base.IsSelected = value;
                if (value)
                    Shown();
                else
                    Hidden();
            }
        }

        #endregion

        #region Constructors

        /// <param name="filePath">the file</param>
        /// <param name="deviceViewModel">the device that shows the file in a tab, or null</param>
        /// <param name="entries">the file's content</param>
        protected FileViewModel(string filePath, DeviceViewModel deviceViewModel, MSXEntries entries)
        {
            FilePath = filePath;
            OwnerDeviceViewModel = deviceViewModel;
            msxEntries = entries;
            InitCommands();
        }

        #endregion

        #region Methods

        /// <summary>Makes the file's commands; the kinds add theirs.</summary>
        protected virtual void InitCommands()
        {
            CloseFileCommand = new RelayCommand(o => CloseFile());
            ExportToDBCommand = new RelayCommand(o =>
            {
                if (ExportToDB.IsDatabaseSet(SelectedTab))
                    ExportToDatabase();
            });
        }

        /// <summary>Decodes the configuration block into Configuration and sets isValidConfiguration.</summary>
        internal virtual void InternalDecodeOnlyConf()
        {
        }

        /// <summary>The program supports the software API of the file's firmware.</summary>
        internal abstract bool CheckSWApi();

        /// <summary>Gives the codec the program's settings of computed quantities and units.</summary>
        protected virtual void SetComputedQuantities(Codec codec)
        {
        }

        /// <summary>The records' controller of the kind of file; null where the file keeps no records.</summary>
        protected virtual RecordGUIController CreateDependentRecordGUI(RecordData aRecordData, Dispatcher mainDispatcher, string sourceName,
            VisionDataModel.VisionDataModel aVisionData)
        {
            return null;
        }

        /// <summary>Follows the new records' controller.</summary>
        protected virtual void SetDependentPropertiesAndEvent()
        {
        }

        /// <summary>
        /// Shows a long command's state over the records tab: a text while it runs, null when done.
        /// </summary>
        protected IProgress<string> GetCommandStateProgressWrapper()
        {
            return new Progress<string>(text =>
            {
                if (text == null)
                    RemoveWaitingPnl();
                else
                    SetWaitingPnl(DesktopItemTypeEnum.Records, text);
            });
        }

        /// <summary>
        /// The configuration's controller until the family's own comes: the file's plain panel.
        /// </summary>
        protected ConfigurationGUIController CreatePlainConfigurationGUI()
        {
            var controller = new ConfigurationGUIController(ConfigurationViewEnum.Normal, Configuration, Application.Current.Dispatcher);
            controller.MainView.Content = new ConfigurationFilePnl();
            return controller;
        }

        /// <summary>
        /// Looks whether the file is still on the disk.
        /// </summary>
        public void CheckIsExist()
        {
            IsExist = File.Exists(FilePath);
        }

        /// <summary>
        /// Exports the file's records to the database of the program settings in the background
        /// (one export at a time); the notify centre tells how it ended.
        /// </summary>
        internal void ExportToDatabase()
        {
            if (SendingData)
                return;
            SendingData = true;
            Models.ProgramSettings.ProgramSettingsModel settings = ProgramSettingsContainer.ProgramSettings;
            Task.Run(() => ExportToDB.ExportToDBFunc(settings, Title, s => SendingData = s, p => SendingDataProgress = p, msxEntries))
                .ContinueWith(t => SendingData = false);
        }

        /// <summary>
        /// Closes the file: its tab in the device that downloaded it, and its item in the tree.
        /// </summary>
        public void CloseFile()
        {
            if (OwnerDeviceViewModel is IRecordsDevice)
                ((IRecordsDevice)OwnerDeviceViewModel).CloseFile(this);

            if (Parent is RootViewModel)
                (Parent as RootViewModel).RemoveViewModel(this);
        }

        public override void CompositTabSelected()
        {
            Shown();
        }

        public override void CompositTabUnSelected()
        {
            Hidden();
        }

        private void Shown()
        {
            MemoryManager.RemoveFileVMFromReleasing(this);
            if (dataTab != null && recordData == null && dataTab.Content == null && !isLoading)
                Decode();
        }

        private void Hidden()
        {
            if (recordData != null)
                MemoryManager.SetFileVMToRelease(this);
        }

        /// <summary>
        /// Decodes the configuration and, in the background, the records; the records tab shows
        /// them, or why they can't be shown.
        /// </summary>
        private void Decode()
        {
            if (!File.Exists(FilePath))
            {
                dataTab.SetContent(new FileIsNotExistPnl { DataContext = this });
                return;
            }

            InternalDecodeOnlyConf();
            if (IsU8415)
                return;
            if (!CheckSWApi() && !App.VisionData.IsSupportedAllSWApi)
            {
                ShowError(OldCommApiCodeEnum.NewerSwApi.ToString());
                return;
            }

            Codec codec;
            try
            {
                codec = Codec.Create(msxEntries);
            }
            catch (NotSupportedException ex)
            {
                ShowError(ex.Message);
                return;
            }
            SetComputedQuantities(codec);

            isLoading = true;
            SetWaitingPnl(DesktopItemTypeEnum.Records, StrLocal.FixMainPleaseWaitLoadingData);
            FileLog.Instance.AppendWithMemSize(LogTypeEnum.INFO, string.Format(StrLocal.FmtMainLoggingLoadDataStart, Title));
            Dispatcher dispatcher = Application.Current.Dispatcher;
            Task.Run(() => codec.Decode()).ContinueWith(t => dispatcher.Invoke(() => DecodeCompleted(codec, t, dispatcher)));
        }

        private void DecodeCompleted(Codec codec, Task decoding, Dispatcher dispatcher)
        {
            isLoading = false;
            RemoveWaitingPnl();
            if (IsDisposing)
                return;
            if (decoding.IsFaulted)
            {
                FileLog.Instance.Append(LogTypeEnum.ERROR, StrLocal.FixMainLoggingErrorInBWLoadDoWork + new ExcExplorer(decoding.Exception.InnerException).FullDebug);
                ShowError(new ExcExplorer(decoding.Exception.InnerException).UserMessage);
                return;
            }
            if (codec.RecordData == null)
            {
                ShowError(StrLocal.FixMainDecodeErrors + " " + codec.ErrorReportsToString());
                return;
            }

            recordData = codec.RecordData;
            recordGUIController = CreateDependentRecordGUI(recordData, dispatcher, Title, App.VisionData);
            SetDependentPropertiesAndEvent();
            OnPropertyChanged("MinDateTime");
            OnPropertyChanged("MaxDateTime");
            FileLog.Instance.AppendWithMemSize(LogTypeEnum.INFO, string.Format(StrLocal.FmtMainLoggingLoadDataCompleted, Title), true);

            if (recordGUIController == null)
                HideTab(DesktopItemTypeEnum.Records, DesktopItemTypeEnum.Home);
            else
                dataTab.SetContent(recordGUIController.View);
            if (!IsSelected && (OwnerDeviceViewModel == null || !OwnerDeviceViewModel.HasSelectedForeignTab(this)))
                Hidden();
        }

        private void ShowError(string text)
        {
            ErrorText = text;
            dataTab.SetContent(new MSFilePnl { DataContext = this });
        }

        /// <summary>
        /// Releases the decoded records (MemoryManager: the file wasn't shown for a while or memory
        /// runs short); they are decoded again when the file is shown. A file that is shown or
        /// being decoded keeps them.
        /// </summary>
        public void ReleaseMemory()
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (isLoading || IsSelected || (OwnerDeviceViewModel != null && OwnerDeviceViewModel.HasSelectedForeignTab(this)))
                {
                    FileLog.Instance.Append(LogTypeEnum.INFO, string.Format(StrLocal.FmtMainLoggingLoadDataDontRelease, Title));
                    return;
                }
                recordData = null;
                recordGUIController = null;
                dataTab?.SetContent(null);
                FileLog.Instance.AppendWithMemSize(LogTypeEnum.INFO, string.Format(StrLocal.FmtMainLoggingReleaseMemory, Title));
            }));
        }

        public override void Dispose()
        {
            MemoryManager.RemoveFileVMFromReleasing(this);
            recordData = null;
            recordGUIController = null;
            base.Dispose();
        }

        #endregion
    }
}
