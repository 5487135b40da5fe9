using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM;
using Melvitia.Turtle.Main.Views.DialogViews.SpecialBlockingDialog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// The main window: the navigation tree (ManageDeviceView) beside the tabs of the selected item
    /// (DesktopView), the notify centre's shortcut and the dialog overlays. Its size, state and the
    /// tree panel's state are kept in Settings.WindowOptions.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Constants

        /// <summary>Width of the tree panel when shown.</summary>
        private const double MANAGE_DEVICE_PANEL_WIDTH = 280;

        #endregion

        #region Variables

        private bool isMinimalizedManageDevicePanel;
        private WindowState stateBeforeMinimized = WindowState.Normal;

        #endregion

        #region Constructors

        public MainWindow()
        {
            InitializeComponent();

            WindowSettings windowSettings = Properties.Settings.Default.WindowOptions ?? new WindowSettings();
            Width = windowSettings.Width;
            Height = windowSettings.Height;
            Top = windowSettings.Top;
            Left = windowSettings.Left;
            WindowState = windowSettings.State == WindowState.Minimized ? WindowState.Normal : windowSettings.State;
            stateBeforeMinimized = WindowState;

            manageDeviceView.MinimalizedEvent += (sender, e) => SetManageDevicePanel(true);
            manageDeviceView.UnMinimalizedEvent += (sender, e) => SetManageDevicePanel(false);
            manageDeviceView.deviceListPack.IsChecked = windowSettings.IsMinimalizedManageDevicePanel;
            SetManageDevicePanel(windowSettings.IsMinimalizedManageDevicePanel);

            ManageDeviceViewModelContainer.Instance.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ManageDeviceViewModelContainer.Instance.IsNavigationPnlOnLeftSide))
                    SetManageDevicePanel(isMinimalizedManageDevicePanel);
            };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Brings the window back from the tray or the minimised state and activates it.
        /// </summary>
        public void ShowMe()
        {
            Show();
            if (WindowState == WindowState.Minimized)
                WindowState = stateBeforeMinimized;
            Activate();
        }

        /// <summary>
        /// Puts the tree panel on its side (program settings, design), packed to its toggle button
        /// or at its width.
        /// </summary>
        private void SetManageDevicePanel(bool isMinimalized)
        {
            isMinimalizedManageDevicePanel = isMinimalized;

            bool isOnLeftSide = ManageDeviceViewModelContainer.Instance.IsNavigationPnlOnLeftSide;
            GridLength width = isMinimalized ? GridLength.Auto : new GridLength(MANAGE_DEVICE_PANEL_WIDTH);
            manageDeviceView.Width = isMinimalized ? manageDeviceView.deviceListPack.Width : double.NaN;
            Grid.SetColumn(manageDeviceView, isOnLeftSide ? 0 : 2);
            leftColumn.Width = isOnLeftSide ? width : new GridLength(0);
            rightColumn.Width = isOnLeftSide ? new GridLength(0) : width;
        }

        #endregion

        #region Events

        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState != WindowState.Minimized)
                stateBeforeMinimized = WindowState;
        }

        /// <summary>
        /// Keeps the window's normal bounds, its state (a minimised window comes back as it was) and
        /// the tree panel's state; the program's exit saves the settings. Exports to the database
        /// still running are shown until they end, or the user doesn't wait.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            List<ICheckExportingData> exporting = ManageDeviceViewModelContainer.Instance.Files.GetExporting();
            if (exporting.Count > 0)
            {
                CheckExportingDataDialogVM dialog = new CheckExportingDataDialogVM(exporting);
                BlockingDialogViewModelContainer.Instance.ShowCustomContent(Main.Resources.StrLocal.FixExportDataToDBInProgress, new CheckExportingDataDialogView { DataContext = dialog }, dialog);
            }

            Rect bounds = WindowState == WindowState.Normal ? new Rect(Left, Top, Width, Height) : RestoreBounds;
            Properties.Settings.Default.WindowOptions = new WindowSettings()
            {
                Width = bounds.Width,
                Height = bounds.Height,
                Top = bounds.Top,
                Left = bounds.Left,
                State = WindowState == WindowState.Minimized ? stateBeforeMinimized : WindowState,
                IsMinimalizedManageDevicePanel = isMinimalizedManageDevicePanel
            };
        }

        #endregion
    }
}
