/*
 * An abstract device view model for devices that only have live display. It forwards display state
 * and actions to a DisplayDevice helper and raises property-change notifications itself. The
 * constructor builds the helper, asks the derived class for the display process, and hooks that
 * process's stop event and the device's reconnect event. Display commands either focus an existing
 * display tab or start a new one under the shared displays root. Tab removal clears display or
 * file ownership before handing off to the base.
 */
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Display.Models;
using Melvitia.Exceptions;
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
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    public abstract class DeviceWithDisplayViewModel : DeviceViewModel, IDisplayDevice
    {
        #region Display part

        #region Vars

        /// <summary>
        /// Set once in the constructor; members below dereference DisplayPart without checks, so
        /// they assume construction has finished.
        /// </summary>
        DisplayDevice displayPart;
        public DisplayDevice DisplayPart { get { return displayPart; } }

        public IDisplayProcess DisplayProcess
        {
            get { return DisplayPart.DisplayProcess; }
            set { DisplayPart.DisplayProcess = value; }
        }

        public bool IsDisplay { get { return DisplayPart.IsDisplay; } }

        public bool HasListeners
        {
            get { return DisplayProcess != null && DisplayProcess.HasListeners; }
        }

        /// <summary>
        /// Subscriptions go to the process that is current when they are made; with no process the
        /// handler is dropped.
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
        /// Channel models are updated only on a real change, and only when a channel list exists.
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

        public DeviceWithDisplayViewModel(DeviceIdent deviceIdent)
            : base(deviceIdent)
        {
            // The abstract GetSpecificDisplayProcess runs here, before the derived constructor
            // body, so it must not rely on state that body sets.
            initialization();
        }
        private void initialization()
        {
            //display part initialization
            displayPart = new DisplayDevice(this);

            // The helper must already exist because the setter stores the process on it; the
            // result must derive from Process for the cast to StoppedEvent.
            this.DisplayProcess = GetSpecificDisplayProcess();

            ((Process)DisplayProcess).StoppedEvent += displayProcess_Stopped;
            //When reconect in ConnectorModel the task id must restart
            this.ReconnectEvent += DeviceWithDisplayViewModel_ReconnectEvent;
            initDisplayCommands();


        }


        /// <summary>
        /// The process is restarted only when someone still listens for display data.
        /// </summary>
        private void DeviceWithDisplayViewModel_ReconnectEvent(object sender, EventArgs e)
        {
            if (this.HasListeners)
                ((Process)DisplayProcess).Start();
        }
        /// <summary>
        /// Error stops during configuration editing only flag the display tab. Other error stops
        /// flag the configuration and display tabs and clear IsConnect.
        /// </summary>
        private void displayProcess_Stopped(object sender, ProcessStoppedEventArgs e)
        {
            if (e.StoppedByError)
            {
                if (ConfigurationGUIController != null && ConfigurationGUIController.MainViewModel.IsEditMode)
                {
                    this.SetWaitingPnl(DesktopItemTypeEnum.Display, StrLocal.FixMainDisplayCannotDownloadWhileConfEditing);
                    return;
                }

                this.SetWaitingPnl(GetGroupOfDesktopItemType.ConfigurationAndDisplayTypes(), StrLocal.FixMainDisplayLostConnection);

                IsConnect = false;
            }
        }

        #endregion
        #region Specific display options

        public abstract CommonDisplaySettingsModel CommonDisplaySettingsModel { get; set; }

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

        #endregion

        #region Common part of display and records methods and properties

        /// <summary>
        /// The display tab is torn down through the helper and returns false because the base
        /// result is not kept. File tabs lose their owner device before removal, and other tabs go
        /// straight to the base.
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
        /// An open display tab is brought forward; only if none exists is a new display started.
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
        /// Any open intervals-settings tab is closed first, through the RemoveTabItem override.
        /// </summary>
        private void StartDisplayFromSettings(object o)
        {
            TabItemViewModel opendItemShearing = GetDesktopByType(DesktopItemTypeEnum.DisplaySettingsIntervals);
            if (opendItemShearing != null)
                RemoveTabItem(opendItemShearing);

            StartDisplay(ManageDeviceViewModelContainer.Instance.Displays);
        }


        /// <summary>
        /// Notifies on every assignment, even when the same collection is assigned.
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
        /// Meant for derived reset processes: it posts an information notice, then requests an
        /// immediate value so the cleared min/max values appear at once.
        /// </summary>
        protected void resetAllMinMaxValuesProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information,
               StrLocal.FixMainNotifyResetMinMaxCompleted, null) { DeviceDesc = Desc });

            DisplayProcess.GetValueNow();
        }

        /// <summary>
        /// The description is a single space when no exception is attached.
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

        #endregion

        /// <summary>
        /// The helper is disposed only if it was created, and before the base.
        /// </summary>
        public override void Dispose()
        {
            if (DisplayPart != null)
                DisplayPart.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// These re-declare base members as abstract, forcing concrete devices to implement them.
        /// </summary>
        public abstract override bool IsFullLicence { get; }
        public abstract override Melvitia.Types.DevType Type { get; }
        public abstract override string Model { get; }
    }
}
