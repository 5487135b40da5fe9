/*
 * Runs the activation wizard: the commands read the agreement flag and the in-progress flag, so
 * Activate can't start twice and Done can't reset the wizard while a request is running.
 * ActivateWizActivate hands the entered key to TurtleCwl on a BackgroundWorker.
 * ActivateWizCompleted turns the returned result, or the thrown error, into a title and text. It
 * then clears the in-progress flag and asks WPF to re-check which commands can run.
 * ActivateWizDone empties the inputs and the result for the next activation.
 */
using System;
using System.ComponentModel;
using System.Text;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.LicenceViewModels
{
    /// <summary>
    /// The activation wizard: the user enters the licence key and accepts the agreement; the
    /// activation of every module not yet activated runs on a worker thread and ends with a result
    /// title and text.
    /// </summary>
    public class LicenceViewModel : ViewModelBase
    {
        #region Variables
        private string activateWizLicKey;
        private bool activateWizAgreementAccepted;
        private bool activateWizInProgress;
        private string activateWizResultTitle;
        private string activateWizResultInfo;
        #endregion

        #region Properties
        public string ActivateWizLicKey
        {
            get { return activateWizLicKey; }
            set { activateWizLicKey = value; OnPropertyChanged(nameof(ActivateWizLicKey)); }
        }

        public bool ActivateWizAgreementAccepted
        {
            get { return activateWizAgreementAccepted; }
            set { activateWizAgreementAccepted = value; OnPropertyChanged(nameof(ActivateWizAgreementAccepted)); }
        }

        /// <summary>
        /// True from the start of the activation until its result is set.
        /// </summary>
        public bool ActivateWizInProgress
        {
            get { return activateWizInProgress; }
            set { activateWizInProgress = value; OnPropertyChanged(nameof(ActivateWizInProgress)); }
        }

        public string ActivateWizResultTitle
        {
            get { return activateWizResultTitle; }
            set { activateWizResultTitle = value; OnPropertyChanged(nameof(ActivateWizResultTitle)); }
        }

        public string ActivateWizResultInfo
        {
            get { return activateWizResultInfo; }
            set { activateWizResultInfo = value; OnPropertyChanged(nameof(ActivateWizResultInfo)); }
        }

        /// <summary>
        /// Whether the wizard's first page offers a way back.
        /// </summary>
        public virtual bool BeginBackVisible
        {
            get { return false; }
        }

        public RelayCommand ActivateWizActivateCmd { get; private set; }
        public RelayCommand ActivateWizBeginBackCmd { get; private set; }
        public RelayCommand ActivateWizDoneCmd { get; private set; }
        #endregion

        #region Constructors
        public LicenceViewModel()
        {
            // Activate can run only once the agreement is accepted and while no activation is
            // running. The finally in ActivateWizCompleted calls InvalidateRequerySuggested so
            // this condition is read again after a run ends.
            ActivateWizActivateCmd = new RelayCommand((o) => ActivateWizActivate(), (o) => ActivateWizAgreementAccepted && !ActivateWizInProgress);
            ActivateWizBeginBackCmd = new RelayCommand((o) => ActivateWizBeginBack());
            // Done is disabled while a run is active, so the wizard can't be emptied while a
            // result is still to come.
            ActivateWizDoneCmd = new RelayCommand((o) => ActivateWizDone(), (o) => !ActivateWizInProgress);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the activation on a worker thread; ActivateWizInProgress is set before this
        /// returns.
        /// </summary>
        public void ActivateWizActivate()
        {
            // This is set before the worker starts, so the guards on Activate and Done read true
            // for the whole run.
            ActivateWizInProgress = true;
            BackgroundWorker bw = new BackgroundWorker();
            // This runs on a thread-pool thread, and a null key is passed on as an empty string.
            // The return value becomes e.Result. An exception thrown here is not raised on this
            // thread; it arrives as e.Error in ActivateWizCompleted.
            bw.DoWork += (s, e) => e.Result = TurtleCwl.Instance.ActivateAllViaInternet(ActivateWizLicKey ?? string.Empty, "---", "---", false, false);
            // BackgroundWorker raises this event on the synchronization context captured by
            // RunWorkerAsync. When the command starts the run from the UI thread, the result
            // properties are therefore set on that thread.
            bw.RunWorkerCompleted += ActivateWizCompleted;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// The way back from the wizard's first page.
        /// </summary>
        protected virtual void ActivateWizBeginBack()
        {
        }

        /// <summary>
        /// Closes the result and empties the wizard for the next activation.
        /// </summary>
        protected virtual void ActivateWizDone()
        {
            // ActivateWizInProgress is left alone; the Done command's guard already ensures it is
            // false here.
            ActivateWizLicKey = string.Empty;
            ActivateWizAgreementAccepted = false;
            ActivateWizResultTitle = null;
            ActivateWizResultInfo = null;
        }

        private void ActivateWizCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Reading e.Result when e.Error is set would throw, so errors are handled first.
                // The early return still passes through the finally.
                if (e.Error != null)
                {
                    FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingErrorInDoActivateAll + new ExcExplorer(e.Error).FullDebug);
                    ActivateWizResultTitle = StrLocal.FixMainWizUnknownErrorTitle;
                    ActivateWizResultInfo = String.Format(StrLocal.FmtMainWizErrorMessageInfo1, e.Error.Message);
                    return;
                }

                TurtleCwl.ActivateAllViaInternetResult res = (TurtleCwl.ActivateAllViaInternetResult)e.Result;
                // The result code and error message are written first. The Done and
                // AllAlreadyActivated cases overwrite this text; OutOfService,
                // FailedSaveActivation and default keep it under their own titles.
                ActivateWizResultInfo = String.Format(StrLocal.FmtMainWizErrorMessageInfo2, res.Result, res.ErrMsg);
                switch (res.Result)
                {
                    case ActivateAllViaInternetResultEnum.Done:
                        StringBuilder sb = new StringBuilder();
                        // One line is written per activated subject, then one per denied subject
                        // with its reason. Example: 2 activated and 1 denied gives the
                        // activated-modules title over three lines. 0 activated and 3 denied gives
                        // the process-failed title over the three denials.
                        foreach (TurtleSubjectEnum sub in res.Activated)
                            sb.Append("- ").AppendLine(TurtleSubjectEnumHelper.ToString(sub));
                        foreach (Tuple<TurtleSubjectEnum, ActivateViaInternetResultEnum> tpl in res.Denied)
                            sb.Append("- ").AppendLine(String.Format(StrLocal.FmtMainDeactivateWizInfoDetail, TurtleSubjectEnumHelper.ToString(tpl.Item1), tpl.Item2));
                        ActivateWizResultTitle = res.Activated.Count > 0 ? StrLocal.FixMainWizActivatedModulesTitle : StrLocal.FixMainWizActivationProcessFailedTitle;
                        ActivateWizResultInfo = sb.ToString();
                        break;
                    case ActivateAllViaInternetResultEnum.AllAlreadyActivated:
                        ActivateWizResultTitle = StrLocal.FixMainWizAllModulesAlreadyActivatedTitle;
                        ActivateWizResultInfo = String.Empty;
                        break;
                    case ActivateAllViaInternetResultEnum.OutOfService:
                        ActivateWizResultTitle = StrLocal.FixMainWizLicencingServerOutOfOrderTitle;
                        break;
                    case ActivateAllViaInternetResultEnum.FailedSaveActivation:
                        ActivateWizResultTitle = StrLocal.FixMainWizFailedToSaveActivationTitle;
                        break;
                    default:
                        ActivateWizResultTitle = StrLocal.FixMainWizActivationProcessFailedTitle;
                        break;
                }
            }
            finally
            {
                // The finally clears the flag even if formatting a result throws. Without the
                // requery, the buttons bound to the commands could stay disabled until some other
                // input made WPF check them again.
                ActivateWizInProgress = false;
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
        }
        #endregion
    }
}
