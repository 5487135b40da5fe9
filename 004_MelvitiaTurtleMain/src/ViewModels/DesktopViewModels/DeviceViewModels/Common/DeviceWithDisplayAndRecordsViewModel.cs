/*
 * An abstract device view model that pairs a DisplayDevice helper for live display with a
 * RecordDevice helper for stored records, and forwards most properties, commands and calls to
 * those two helpers while raising property-change notifications itself. The constructor builds the
 * display helper first and asks the derived class for its display process. It then hooks that
 * process's stop event and the device's reconnect event. Next it builds the record helper and
 * gives it an erase-error handler and two permission delegates. Derived classes supply the display
 * process, the display view model, the settings model and the record processes, and Dispose
 * releases both helpers before the base.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Display.Models;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Helpers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Types;
using Melvitia.VisionCommon;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    public abstract class DeviceWithDisplayAndRecordsViewModel : DeviceViewModel, IDisplayDevice, IRecordsDevice
    {
        #region Display & records part


        #region Vars

        /// <summary>
        /// Set once during construction; most members below dereference DisplayPart without a null
        /// check, so they can only be used after the constructor has finished.
        /// </summary>
        DisplayDevice displayPart;
        public DisplayDevice DisplayPart { get { return displayPart; } }

        /// <summary>
        /// Built after the display helper; the record commands and all record properties read from
        /// it, so it must exist before initRecordsCommands runs.
        /// </summary>
        RecordDevice recordPart;

        /// <summary>
        /// The process reference lives on the display helper, so this setter only works once
        /// displayPart has been created.
        /// </summary>
        public IDisplayProcess DisplayProcess
        {
            get { return DisplayPart.DisplayProcess; }
            set { DisplayPart.DisplayProcess = value; }
        }

        public bool IsDisplay { get { return DisplayPart.IsDisplay; } }

        /// <summary>
        /// Gives false when no display process has been assigned, instead of throwing.
        /// </summary>
        public bool HasListeners
        {
            get { return DisplayProcess != null && DisplayProcess.HasListeners; }
        }

        /// <summary>
        /// The accessors attach handlers to whichever process is current at that moment; if
        /// DisplayProcess is null the handler is silently dropped, and handlers stay on the old
        /// process if DisplayProcess is later replaced.
        /// </summary>
        public event EventHandler<DisplayProcessEventArgs> NewDisplayDataEvent
        {
            add
            {
                if (DisplayProcess != null)
                    DisplayProcess.NewDisplayDataEvent += value;
            }
            remove
            {
                if (DisplayProcess != null)
                    DisplayProcess.NewDisplayDataEvent -= value;
            }
        }

        /// <summary>
        /// The value is pushed to every channel model only when it actually changes, so setting the
        /// same value twice neither notifies nor touches the channels.
        /// </summary>
        public bool IsCustomDisplay
        {
            get { return DisplayPart.IsCustomDisplay; }
            set
            {
                if (DisplayPart.IsCustomDisplay != value)
                {
                    DisplayPart.IsCustomDisplay = value;
                    OnPropertyChanged("IsCustomDisplay");
                    // ChannelsSettings may still be null before channels are loaded; in that case
                    // only the device-level flag changes.
                    if (ChannelsSettings != null)
                    {
                        foreach (ChannelDisplayModel c in ChannelsSettings)
                            c.IsCustomDisplay = value;
                    }
                }
            }
        }

        public ForeignTabItemViewModel DisplayDesktop { get { return DisplayPart.DisplayDesktop; } }

        public bool NewDisplay
        {
            get { return DisplayPart.NewDisplay; }
            set
            {
                if (DisplayPart.NewDisplay != value)
                {
                    DisplayPart.NewDisplay = value;
                    OnPropertyChanged("NewDisplay");
                }
            }
        }

        #endregion

        #region Initialization

        public DeviceWithDisplayAndRecordsViewModel(DeviceIdent deviceIdent)
            : base(deviceIdent)
        {
            // initialization calls abstract members, so overrides run before the derived
            // constructor body and must not rely on state that body sets.
            initialization();
        }
        /// <summary>
        /// Order matters: the display helper must exist before DisplayProcess is assigned, and the
        /// returned process must derive from Process, or the cast for StoppedEvent throws (null
        /// gives a NullReferenceException).
        /// </summary>
        private void initialization()
        {
            //display part initialization

            displayPart = new DisplayDevice(this);

            this.DisplayProcess = GetSpecificDisplayProcess();

            ((Process)DisplayProcess).StoppedEvent += displayProcess_Stopped;
            //When reconect in ConnectorModel the task id must restart
            this.ReconnectEvent += DeviceWithDisplayAndRecordsViewModel_ReconnectEvent;
            // The display commands point at private methods of this class, so they need no helper
            // state at creation time.
            initDisplayCommands();


            //records part initialization

            recordPart = new RecordDevice(this);
            // OnEraseDataMemoryError is virtual, so a derived override is what gets called when
            // the record helper raises its error.
            recordPart.OnEraseDataMemoryError += OnEraseDataMemoryError;
            // The lambda reads UserRole on every call, so the erase right follows later role
            // changes; roles are compared by enum value, so Super and any value below it pass.
            recordPart.HasRightToEraseRecord = () => { return UserRole <= Melvitia.Types.UserRoleEnum.Super; };
            // Read lazily through a delegate so that a derived override of
            // CanErasaRecordAfterDownload is used.
            recordPart.CanErasaRecordAfterDownloadFunc = () => { return CanErasaRecordAfterDownload; };
            initRecordsCommands();

        }

        /// <summary>
        /// After a reconnect the display process is restarted only if something is still subscribed
        /// to its data; with no listeners it stays stopped.
        /// </summary>
        private void DeviceWithDisplayAndRecordsViewModel_ReconnectEvent(object sender, EventArgs e)
        {
            if (this.HasListeners)
                ((Process)DisplayProcess).Start();
        }

        /// <summary>
        /// Only stops caused by an error are handled; a normal stop is ignored.
        /// </summary>
        private void displayProcess_Stopped(object sender, ProcessStoppedEventArgs e)
        {
            if (e.StoppedByError)
            {
                // While the configuration editor is in edit mode, only the display tab gets a
                // waiting panel and the connection flag is left as it is.
                if (ConfigurationGUIController != null && ConfigurationGUIController.MainViewModel.IsEditMode)
                {
                    this.SetWaitingPnl(DesktopItemTypeEnum.Display, StrLocal.FixMainDisplayCannotDownloadWhileConfEditing);
                    return;
                }

                // Otherwise the configuration and display tabs all show the lost-connection panel,
                // and the device is marked disconnected.
                this.SetWaitingPnl(GetGroupOfDesktopItemType.ConfigurationAndDisplayTypes(), StrLocal.FixMainDisplayLostConnection);

                IsConnect = false;
            }
        }

        #endregion 
        #region Specific display options

        public abstract CommonDisplaySettingsModel CommonDisplaySettingsModel { get; set; }

        /// <summary>
        /// Called once from the constructor; the result is stored on the display helper and cast to
        /// Process.
        /// </summary>
        public abstract IDisplayProcess GetSpecificDisplayProcess();

        public abstract DisplayViewModel GetDisplayViewModel();

        #endregion


        #region Commands

        //Display data commands
        public ICommand DisplayCommand { get; private set; }

        public ICommand StartDisplayCommand { get; private set; }

        private void initDisplayCommands()
        {
            DisplayCommand = new RelayCommand(Display);

            StartDisplayCommand = new RelayCommand(StartDisplayFromSettings);
        }

        //Records commands
        public ICommand DownloadRecordsCommand { get; private set; }

        /// <summary>
        /// Protected setters let derived classes replace the erase and clear commands taken from
        /// the record helper.
        /// </summary>
        public ICommand EraseRecordsCommand { get; protected set; }

        public ICommand ClearCounterCommand { get; protected set; }

        private void initRecordsCommands()
        {
            DownloadRecordsCommand = recordPart.DownloadRecordsCommand;
            EraseRecordsCommand = recordPart.EraseRecordsCommand;
            ClearCounterCommand = recordPart.ClearCounterCommand;
        }

        #endregion
        /// <summary>
        /// The base handling runs first. A record download is then triggered only when the write
        /// process implements IWriteConfigurationProcess and reports DownloadedRecord.
        /// </summary>
        protected override void WriteConfigurationCompleted(ProcessCompletedEventArgs processData)
        {
            base.WriteConfigurationCompleted(processData);
            //If ErasingData after configure is true and the downloaded record is before the configure
            //we should to download the record before the configure was written and erase record
            if (writeConfigurationProcess is IWriteConfigurationProcess && (writeConfigurationProcess as IWriteConfigurationProcess).DownloadedRecord)
                DownloadRecordAfterWriteConfiguration(processData);
        }


        #region Common part of display and records methods and properties

        /// <summary>
        /// There are three cases: the display tab tears down the display item before the base
        /// removal, a file tab is first detached from its owner device, and any other tab is passed
        /// straight to the base. In the display-tab case the base result is not captured, so the
        /// method returns false; a null tab also gives false.
        /// </summary>
        internal override bool RemoveTabItem(TabItemViewModel tab)
        {
            bool result = false;
            if (tab != null)
            {
                if (DisplayPart != null && tab.Equals(DisplayPart.DisplayDesktop))
                {
                    DisplayPart.RemoveDisplayItem();
                    base.RemoveTabItem(tab);
                }
                else if (tab is ForeignTabItemViewModel && ((ForeignTabItemViewModel)tab).BaseOnDeviceViewModel is FileViewModel)
                {
                    ((FileViewModel)((ForeignTabItemViewModel)tab).BaseOnDeviceViewModel).OwnerDeviceViewModel = null;
                    // The file view model's owner is cleared before removal, so the closed file no
                    // longer refers to this device.
                    result = base.RemoveTabItem(tab, false);
                }
                else
                    result = base.RemoveTabItem(tab);
            }
            return result;

        }

        public void RemoveDisplay()
        {
            DisplayPart.RemoveDisplay();
        }

        /// <summary>
        /// Met a jour les valeurs a afficher avec une connection au device
        /// </summary>
        public virtual void StartDisplay(DisplaysRootViewModel parentItem)
        {
            DisplayPart.StartDisplay(parentItem);
        }

        /// <summary>
        /// If a display tab is already open it is only brought to the front; a new display is
        /// started under the shared displays root only when none exists.
        /// </summary>
        private void Display(object o)
        {
            IsSelected = true;
            if (DisplayDesktop != null)
            {
                SelectedTab = DisplayDesktop;
                return;
            }

            StartDisplay(ManageDeviceViewModelContainer.Instance.Displays);
        }

        /// <summary>
        /// An open intervals-settings tab is closed through the RemoveTabItem override before the
        /// display starts, so both tabs are never open together.
        /// </summary>
        private void StartDisplayFromSettings(object o)
        {
            TabItemViewModel opendItemShearing = GetDesktopByType(DesktopItemTypeEnum.DisplaySettingsIntervals);
            if (opendItemShearing != null)
                RemoveTabItem(opendItemShearing);

            StartDisplay(ManageDeviceViewModelContainer.Instance.Displays);
        }


        /// <summary>
        /// The setter notifies on every assignment, even when the same collection is assigned
        /// again.
        /// </summary>
        public ObservableCollection<ChannelDisplayModel> ChannelsSettings
        {
            get { return displayPart.ChannelsSettings; }
            set
            {
                displayPart.ChannelsSettings = value;
                OnPropertyChanged("ChannelsSettings");
            }
        }

        /// <summary>
        /// This is a handler for derived reset processes. After posting the notice it asks the
        /// display process for a value right away, so the reset min/max values are shown without
        /// waiting for the next cycle.
        /// </summary>
        protected void resetAllMinMaxValuesProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information,
               StrLocal.FixMainNotifyResetMinMaxCompleted, null) { DeviceDesc = Desc });

            DisplayProcess.GetValueNow();
        }

        /// <summary>
        /// The description is a single space when the stop carries no exception; otherwise it is
        /// the user message taken from ExcExplorer.
        /// </summary>
        protected void resetAllMinMaxValuesProcess_Stopped(object sender, ProcessStoppedEventArgs e)
        {
            NotifyCentrumContainer.NotifyCentrum.AddAction(new Melvitia.Turtle.Main.Models.NotifyCentrumItemModel(Melvitia.Turtle.Main.Models.ActionLevelEnum.warning,
                StrLocal.FixMainNotifyCannotResetMinMax, null)
            {
                Description = e.Error == null ? " " : new ExcExplorer(e.Error).UserMessage,
                DeviceDesc = Desc
            });
        }


        public abstract void ResetMinMaxValues(BitArray channels);

        #endregion


        // Common part of display and records
        #endregion

        #region Records

        public abstract bool HasCounter { get; }

        internal RecordDevice RecordPart { get { return recordPart; } }

        /// <summary>
        /// The record-state properties below keep their value on the record helper and notify only
        /// on change; the progress values use exact double comparison.
        /// </summary>
        public bool ClearingCounter
        {
            get { return recordPart.ClearingCounter; }
            set
            {
                if (recordPart.ClearingCounter == value)
                    return;
                recordPart.ClearingCounter = value;
                OnPropertyChanged("ClearingCounter");
            }
        }

        public double ClearingCounterProgress
        {
            get { return recordPart.ClearingCounterProgress; }
            set
            {
                if (recordPart.ClearingCounterProgress == value)
                    return;
                recordPart.ClearingCounterProgress = value;
                OnPropertyChanged("ClearingCounterProgress");
            }
        }

        public bool DownloadingRecords
        {
            get { return recordPart.DownloadingRecords; }
            set
            {
                if (recordPart.DownloadingRecords != value)
                {
                    recordPart.DownloadingRecords = value;
                    OnPropertyChanged("DownloadingRecords");
                }
            }
        }

        public double DownloadingRecordsProgress
        {
            get { return recordPart.DownloadingRecordsProgress; }
            set
            {
                if (value != recordPart.DownloadingRecordsProgress)
                {
                    recordPart.DownloadingRecordsProgress = value;
                    OnPropertyChanged("DownloadingRecordsProgress");
                }
            }
        }

        public bool ErasingMemory
        {
            get { return recordPart.ErasingMemory; }
            set
            {
                if (recordPart.ErasingMemory == value)
                    return;
                recordPart.ErasingMemory = value;
                OnPropertyChanged("ErasingMemory");
            }
        }

        public double ErasingRecordsProgress
        {
            get { return recordPart.ErasingRecordsProgress; }
            set
            {
                if (value != recordPart.ErasingRecordsProgress)
                {
                    recordPart.ErasingRecordsProgress = value;
                    OnPropertyChanged("ErasingRecordsProgress");
                }
            }
        }

        /// <summary>
        /// Unlike its neighbours, this setter has no equality check, so every assignment raises a
        /// notification.
        /// </summary>
        public bool EraseDataAfterDownLoad
        {
            get { return recordPart.EraseDataAfterDownLoad; }
            set
            {
                recordPart.EraseDataAfterDownLoad = value;
                OnPropertyChanged("EraseDataAfterDownLoad");
            }
        }

        public bool IsLogging
        {
            get { return recordPart.IsLogging; }
            set
            {
                if (recordPart.IsLogging != value)
                {
                    recordPart.IsLogging = value;
                    OnPropertyChanged("IsLogging");
                }
            }
        }

        public bool ReadingRecord
        {
            get { return recordPart.ReadingRecord; }
            set
            {
                if (recordPart.ReadingRecord != value)
                {
                    recordPart.ReadingRecord = value;
                    OnPropertyChanged("ReadingRecord");
                }
            }
        }

        /// <summary>
        /// The default is true; the record helper reads it through the delegate set in
        /// initialization.
        /// </summary>
        public virtual bool CanErasaRecordAfterDownload { get { return true; } }

        public int RamOccupation
        {
            get { return recordPart.RamOccupation; }
            set
            {
                if (recordPart.RamOccupation != value)
                {
                    recordPart.RamOccupation = value;
                    OnPropertyChanged("RamOccupation");
                }
            }
        }


        #region IRecordsDevice Members

        /// <summary>
        /// The IRecordsDevice members only delegate to the record helper.
        /// </summary>
        public void ClearCounter()
        {
            recordPart.ClearCounter();
        }


        public void CloseFile(FileViewModel fileViewModel)
        {
            recordPart.CloseFile(fileViewModel);
        }

        /// <summary>
        /// Start download records and then erase records
        /// </summary>
        public virtual void DownloadDataAndErase()
        {
            recordPart.DownloadDataAndErase();
        }

        public void DownloadRecordsCompleted(OpResponseData responseData)
        {
            recordPart.DownloadRecordsCompleted(responseData);
        }

        public void EraseRecords()
        {
            recordPart.EraseRecords();
        }

        #endregion

        #region Methods to implement in derived class

        /// <summary>
        /// Derived classes implement the device-specific record processes and file view model; this
        /// class never builds them itself.
        /// </summary>
        public abstract void DownloadRecordAfterWriteConfiguration(ProcessCompletedEventArgs processData);

        public abstract Process GetDependentClearCounterProcess();
        public abstract Process GetDependentEraseRecordsProcess();
        public abstract IRecordProcess GetDownloadRecordsProcess();

        public abstract FileViewModel GetFileViewModel(String fileName);

        /// <summary>
        /// The default is a no-op; it is wired to the record helper's erase-error event during
        /// construction.
        /// </summary>
        public virtual void OnEraseDataMemoryError(object sender, ProcessStoppedEventArgs e)
        {

        }

        public void StartDownloadRecords(bool usedDefaultFileName)
        {
            recordPart.StartDownloadRecords(usedDefaultFileName);
        }
        #endregion

        /// <summary>
        /// Save the response data to file (MSX file)
        /// </summary>
        /// <param name="responseData"></param>
        /// <param name="path"></param>
        /// <param name="recordNote"></param>
        /// <returns>Full path of the file</returns>
        public String SaveToFileRecords(IRecordsResponseData responseData, string path, string recordNote)
        {
            // The entries combine the device type, the fw field, the response data and the target
            // path with PC info, the program ID and the user's note.
            MSXEntries msxEntry = MsxHelper.DataMemoryToMsxEntries(
                this.Type,
                this.fw,
                responseData,
                path,
                TurtleConsts.Instance.GetPCInfo(),
                TurtleConsts.Instance.ProgramID,
                recordNote);

            MSXStorage.SaveToFile(msxEntry);

            // The returned name is taken from the entry after saving.
            return msxEntry.FileName;
        }

        #region Response

        /// <summary>
        /// HasCounter is re-announced because derived implementations can depend on the refreshed
        /// device info. The display configuration is seeded from DeviceInfoData only when it is
        /// still null, so an existing configuration is not overwritten. CommonDisplaySettingsModel
        /// and its DeviceDisplaySettingsModel must be non-null here.
        /// </summary>
        internal override void WasRefreshedDeviceInfoData()
        {
            base.WasRefreshedDeviceInfoData();
            OnPropertyChanged("HasCounter");
            if (CommonDisplaySettingsModel.DeviceDisplaySettingsModel.Configuration == null)
            {
                CommonDisplaySettingsModel.DeviceDisplaySettingsModel.Configuration = DeviceInfoData;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Both helpers are released before the base, and each only if it was created.
        /// </summary>
        public override void Dispose()
        {
            if (DisplayPart != null)
                DisplayPart.Dispose();
            if (recordPart != null)
                recordPart.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// These re-declare base members as abstract, so every concrete device must supply its own
        /// licence flag, type and model.
        /// </summary>
        public abstract override bool IsFullLicence { get; }
        public abstract override Melvitia.Types.DevType Type { get; }
        public abstract override string Model { get; }
    }
}
