using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Melvitia.AutodownloaderConf;
using Melvitia.Exceptions;
using Melvitia.ServiceControllerWindowed;
using Melvitia.Turtle.Main.Autodownloader;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{
    /// <summary>
    /// The autodownloader's tab of the home (CarrierTabItemVM, hidden until shown). Shown, it takes
    /// the configuration's edit mode and loads the configuration (LoadWithRecover) into its pages
    /// and the service's control; Apply saves the configuration and restarts the service; Cancel
    /// leaves the edit mode and hides the tab.
    /// </summary>
    public class AutodownloaderConfViewModel : ViewModelBase, IAutodownloadConfAndWaitingPanel
    {
        #region Variables
        private bool isOpen;
        #endregion

        #region Properties
        /// <summary>The tab that shows this view model; dialogs and the waiting panel go over it.</summary>
        public SimpleTabItemViewModel CarrierTabItemVM { get; private set; }

        /// <summary>The configuration being edited (the configurator's), null until shown.</summary>
        public AutodownloaderConfiguration Conf { get; private set; }

        public AutodownloaderDeviceConfsVM DeviceConfsVM { get; private set; }

        /// <summary>The default schedule's page (AutodownloaderDefaultScheduleVM).</summary>
        public AutodownloaderItemViewModel DefaultScheduleVM { get; private set; }

        public AutodownloaderDestFolderVM DestFolderVM { get; private set; }

        public AutodownloaderDatabaseVM DatabaseVM { get; private set; }

        public AutodownloaderServiceControlVM ServiceControlVM { get; private set; }

        public bool IsProgramHomeAdwnl
        {
            get { return true; }
        }

        public ICommand ApplyCmd { get; private set; }

        public ICommand CancelCmd { get; private set; }
        #endregion

        #region Constructors
        public AutodownloaderConfViewModel()
        {
            CarrierTabItemVM = new SimpleTabItemViewModel(DesktopItemTypeEnum.AutodownloaderConf, new AutodownloaderConfView { DataContext = this })
            {
                HeaderTitle = StrLocal.FixMainTabHeaderAutodownloaderConf,
                Visible = Visibility.Collapsed
            };
            // Home.ShowAutodownloaderConf makes the tab visible.
            CarrierTabItemVM.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "Visible" && CarrierTabItemVM.Visible == Visibility.Visible)
                    Open();
            };
            ApplyCmd = new RelayCommand(o => Apply());
            CancelCmd = new RelayCommand(o => Cancel());
        }
        #endregion

        #region Methods
        private void Open()
        {
            if (isOpen)
                return;
            AutodownloaderConfigurator configurator = AutodownloaderConfigurator.Instance;
            string who;
            if (!configurator.StartEditMode(StrLocal.FixProgramHome_AutodownloadSettings, out who))
            {
                CarrierTabItemVM.Dialog = new DesktopDialogViewModel(DialogModeEnum.Ok, StrLocal.FixCanNotContinueToAutodownloaderConf,
                    string.Format(StrLocal.FmtAutodownloaderConfIsAlreadyOpenedHere_s1_, who), o => Hide());
                return;
            }
            isOpen = true;
            if (!configurator.LoadWithRecover())
                Notify(ActionLevelEnum.warning, StrLocal.FixFailedToLoadAutodownloaderConf, null);
            Conf = configurator.Conf;
            DeviceConfsVM = new AutodownloaderDeviceConfsVM(Conf, this);
            DefaultScheduleVM = new AutodownloaderDefaultScheduleVM(Conf);
            DestFolderVM = new AutodownloaderDestFolderVM(Conf);
            DatabaseVM = new AutodownloaderDatabaseVM(Conf);
            ServiceControlVM = new AutodownloaderServiceControlVM(Conf);
            OnPropertyChanged(null);
        }

        private void Apply()
        {
            if (!isOpen || !AskRestart())
                return;
            CarrierTabItemVM.WaitingPnlText = StrLocal.FixMainServiceWaiting;
            CarrierTabItemVM.IsWaitingPnl = true;
            ApplyConf(this);
        }

        private void Cancel()
        {
            // What wasn't applied stays out of the file; the next edit loads the file again.
            if (isOpen)
            {
                AutodownloaderConfigurator.Instance.EndEditMode();
                ServiceControlVM.Dispose();
                isOpen = false;
            }
            Hide();
        }

        private void Hide()
        {
            CarrierTabItemVM.OwnerItemVM.HideTab(DesktopItemTypeEnum.AutodownloaderConf, DesktopItemTypeEnum.Home);
        }

        public void RemoveWaitingPnl()
        {
            CarrierTabItemVM.IsWaitingPnl = false;
        }

        /// <summary>Asks whether the service may be restarted with the new configuration.</summary>
        internal static bool AskRestart()
        {
            return BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, StrLocal.FixSaveAutodownloaderConf,
                StrLocal.FixAutodownloaderSvcWillBeRestartedDoYouWantToContinue) == DialogResultEnum.Yes;
        }

        /// <summary>
        /// In the background: saves the configuration being edited and restarts the service; a
        /// failure goes to the notify centre. Then the panel's waiting panel goes.
        /// </summary>
        internal static void ApplyConf(IAutodownloadConfAndWaitingPanel panel)
        {
            new Thread(() =>
            {
                try
                {
                    AutodownloaderConfigurator.Instance.Save();
                    Controller.DoServiceControllerAction(Controller.ActionEnum.Restart, "MeasDataAutodownloaderSvc");
                }
                catch (Exception ex)
                {
                    Notify(ActionLevelEnum.error, StrLocal.FixFailedToApplyAutodownloaderConf, new ExcExplorer(ex).FullDebug);
                }
                panel.RemoveWaitingPnl();
            }) { IsBackground = true, Name = "AutodownloaderApply" }.Start();
        }

        internal static void Notify(ActionLevelEnum level, string title, string description)
        {
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(level, title, description));
        }
        #endregion
    }
}
