/*
 * View model for the licence screen shown at start-up. Page starts at 0, and ActivateCmd switches
 * it to 1, where the activation wizard held in ActWizVM reports back through Page and ContinueApp.
 * The continue-button text and the activate-button state are recomputed from TurtleCwl on every
 * read. Continue opens the main window and closes this one, while Exit only closes this window.
 */
using System;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels;
using System.Windows;
using Melvitia.VisionCommon;
using Melvitia.Turtle.Main.Containers;

namespace Melvitia.Turtle.Main
{
    internal class StartLicenceWindowVM : ViewModelBase
    {
        Window window;

        public StartLicenceWindowVM(Window window)
        {
            this.window = window;
            // The wizard receives this instance so its Back and Done handlers can change Page or
            // call ContinueApp.
            actWizVM = new StartLicenceWindowActWizVM(this);

            InitCmds();
            Page = 0;
        }

        private int page;
        public int Page
        {
            get { return page; }
            set { page = value; OnPropertyChanged("Page"); }
        }

        private object actWizVM;
        public object ActWizVM
        {
            get { return actWizVM; }
            set { actWizVM = value; OnPropertyChanged("ActWizVM"); }
        }


        public bool ShowLicOnStart
        {
            // Backed directly by the application setting, which StartWindow checks when deciding
            // whether this window appears.
            get { return Turtle.Main.Properties.Settings.Default.ShowLicOnStart; }
            set
            {
                Turtle.Main.Properties.Settings.Default.ShowLicOnStart = value;
                OnPropertyChanged("ShowLicOnStart");
            }
        }

        public string ContinueButtonText
        {
            get
            {
                // The checks run in order, so full activation wins over trial state. The
                // partial-activation text is reached only when some but not all modules are active
                // and no trial runs.
                if (TurtleCwl.Instance.IsAllActivated)
                    return Resources.StrLocal.FixMainLicenceAllActivated;
                else if (TurtleCwl.Instance.IsTrial)
                    return String.Format(Resources.StrLocal.FmtMainLicenceTrialVersion, TurtleCwl.Instance.TrialDaysRemaining);
                else if (!TurtleCwl.Instance.IsAnyActivated)
                    return Resources.StrLocal.FixMainLicenceFreeVersion;
                else
                    return Resources.StrLocal.FixMainLicenceNotAllActivated;
            }
        }

        public bool ActivateBtnEnabled
        {
            get
            {
                return !TurtleCwl.Instance.IsAllActivated;
            }
        }


        // ==========================================================================================
        //
        //                                commands
        //
        // ==========================================================================================
        public RelayCommand ActivateCmd { get; private set; }
        void InitCmds()
        {
            this.ActivateCmd = new RelayCommand((o) =>
            {
                Page = 1;
            });

            ContinueCmd = new RelayCommand((o) => ContinueApp());

            ExitAppCmd = new RelayCommand((o) => window.Close());
        }

        public RelayCommand ContinueCmd { get; private set; }

        public RelayCommand ExitAppCmd { get; private set; }

        public void ContinueApp()
        {
            // The main window is shown before this one closes.
            MainWindow win = new MainWindow();
            win.Show();
            window.Close();
        }
    }
}
