/*
 * Drives a small deactivation wizard. The Yes command deactivates every activated module through
 * TurtleCwl on a background worker, and the No and Close commands close the owning window. WizPage
 * starts at 0, and Deactivate moves it to 1 while DeactivationInProgress is raised for the
 * duration of the work. When the worker finishes, the completion handler maps the returned result
 * code, or any exception, to the WizResultTitle and WizResultInfo texts. Close stays disabled
 * until that handler has run.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows;
using Melvitia.Turtle.Main.Containers;

namespace Melvitia.Turtle.Main
{
    public class DeactivateWindowVM : ViewModelBase
    {
        /// <summary>
        /// The window that the No and Close commands close. It is supplied by the constructor and
        /// never replaced.
        /// </summary>
        Window view;

        public DeactivateWindowVM(Window view)
        {
            InitCommands();
            this.view = view;
        }

        private int wizPage;
        public int WizPage
        {
            get { return wizPage; }
            set { wizPage = value; OnPropertyChanged("WizPage"); }
        }

        private bool deactivationInProgress;
        public bool DeactivationInProgress
        {
            get { return deactivationInProgress; }
            set { deactivationInProgress = value; OnPropertyChanged("DeactivationInProgress"); }
        }

        private string wizResultTitle;
        public string WizResultTitle
        {
            get { return wizResultTitle; }
            set { wizResultTitle = value; OnPropertyChanged("WizResultTitle"); }
        }

        private string wizResultInfo;
        public string WizResultInfo
        {
            get { return wizResultInfo; }
            set { wizResultInfo = value; OnPropertyChanged("WizResultInfo"); }
        }

        public RelayCommand WizYesCmd { get; private set; }

        public RelayCommand WizNoCmd { get; private set; }

        public RelayCommand WizCloseCmd { get; private set; }

        void InitCommands()
        {
            WizYesCmd = new RelayCommand((o) => Deactivate());

            WizNoCmd = new RelayCommand((o) => CloseWindow());

            // Close can only execute while no deactivation runs. WPF re-queries this predicate,
            // which is why the completion handler calls InvalidateRequerySuggested.
            WizCloseCmd = new RelayCommand((o) => CloseWindow(), (o) => { return !DeactivationInProgress; });
        }

        void CloseWindow()
        {
            view.Close();
        }

        void Deactivate()
        {
            // A new worker is created for each call. Its DoWork runs on a thread-pool thread,
            // while RunWorkerCompleted is raised back on the thread that started it, here the UI
            // thread.
            BackgroundWorker bw = new BackgroundWorker();

            bw.DoWork += DoDeactivateAll;
            bw.RunWorkerCompleted += ActivateAllCompleted;
            bw.RunWorkerAsync();
            // The flag can be set after RunWorkerAsync because the completion handler is queued to
            // this same UI thread and cannot run before this method returns.
            DeactivationInProgress = true;
            WizPage = 1;
        }

        void DoDeactivateAll(object sender, DoWorkEventArgs e)
        {
            // This blocking call runs on the worker thread. Its result reaches
            // ActivateAllCompleted through e.Result, and any exception thrown here arrives there
            // as e.Error instead.
            TurtleCwl.DectivateAllViaInternetResult res = TurtleCwl.Instance.DectivateAllViaInternet("---", "---", false, false);

            e.Result = res;
        }

        void ActivateAllCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DeactivationInProgress = false;
            // Forces WPF to re-evaluate CanExecute, so the Close button becomes enabled now rather
            // than on the next input event.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();

            // Reading e.Result while e.Error is set rethrows the error, so the error path returns
            // before the result is cast.
            if (e.Error != null)
            {
                WizResultTitle = Resources.StrLocal.FixMainDeactivateWizTitleUnknownError;
                WizResultInfo = String.Format(Resources.StrLocal.FmtMainDeactivateWizInfoErrorMessage, e.Error.Message);
                return;
            }

            TurtleCwl.DectivateAllViaInternetResult res = (TurtleCwl.DectivateAllViaInternetResult)e.Result;

            switch (res.Result)
            {
                case DeactivateAllViaInternetResultEnum.OutOfService:
                    WizResultTitle = Resources.StrLocal.FixMainDeactivateWizTitleServerOutOfOrder;
                    WizResultInfo = String.Format(Resources.StrLocal.FmtMainDeactivateWizInfoErrorResultMessage, res.Result, res.ErrMsg);
                    break;

                // Both licence-file failures share one title, and the info line still shows which
                // of the two codes occurred.
                case DeactivateAllViaInternetResultEnum.FailedToInitLicFileBeforeDeactivation:
                case DeactivateAllViaInternetResultEnum.FailedLoadCurrActivation:
                    WizResultTitle = Resources.StrLocal.FixMainDeactivateWizTitleLicenceFileFail;
                    WizResultInfo = String.Format(Resources.StrLocal.FmtMainDeactivateWizInfoErrorResultMessage, res.Result, res.ErrMsg);
                    break;

                case DeactivateAllViaInternetResultEnum.NothingWasActivated:
                    WizResultTitle = Resources.StrLocal.FixMainDeactivateWizTitleNoActiveModules;
                    WizResultInfo = String.Empty;
                    break;

                case DeactivateAllViaInternetResultEnum.Done:
                    // Done only means the request went through, so the live activation state
                    // decides success. If any module is still active, the info text lists the
                    // modules in res.Deactivated and then each denied module with its own result
                    // code.
                    if (!TurtleCwl.Instance.IsAnyActivated)
                    {
                        WizResultTitle = Resources.StrLocal.FixMainDeactivateWizTitleAllSuccess;
                        WizResultInfo = String.Empty;
                    }
                    else
                    {
                        // Begins with an empty line before the heading for the deactivated
                        // modules.
                        StringBuilder sb = new StringBuilder().AppendLine();
                        sb.AppendLine(Resources.StrLocal.FixMainDeactivateWizInfoModulesSuccess);

                        foreach (TurtleSubjectEnum sub in res.Deactivated)
                            sb.Append("- ").AppendLine(TurtleSubjectEnumHelper.ToString(sub));

                        sb.AppendLine(Resources.StrLocal.FixMainDeactivateWizInfoModulesFailed);

                        foreach (Tuple<TurtleSubjectEnum, DeactivateViaInternetResultEnum> tpl in res.Denied)
                            sb.Append("- ").AppendLine(String.Format(Resources.StrLocal.FmtMainDeactivateWizInfoDetail, TurtleSubjectEnumHelper.ToString(tpl.Item1), tpl.Item2.ToString()));

                        WizResultTitle = Resources.StrLocal.FixMainDeactivateWizTitleAllFailed;
                        WizResultInfo = sb.ToString();
                    }
                    break;

                default:
                    // Any result value without a case here raises NotImplementedException on the
                    // UI thread.
                    throw new NotImplementedException(String.Format("DeactivateWindowVM.DeactivateAllCompleted: Unknown result: {0}", res.Result));
            }
        }
    }
}
