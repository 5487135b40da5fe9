/*
 * Splash window that prepares the program on a background worker and then hands over to the next
 * window. The worker sets the program culture, fills in a default data folder and loads the
 * current activation. When the logger module is not activated, it looks for key files left by an
 * older logger program, imports a valid activation, or keeps the old licence key in
 * App.VisionData. On the first program start it then runs the activation wizard unattended with
 * that key. Progress texts go to the StartWindowViewModel, and on completion the window opens
 * either the licence window or the main window and closes itself.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;
using Melvitia.CWL;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Properties;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Exceptions;
using Melvitia.VisionCommon;
using System.Threading;

namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// Interaction logic for StartWindow.xaml
    /// </summary>
    public partial class StartWindow : Window
    {
        Melvitia.Turtle.Main.ViewModels.StartWindowViewModel VM;
        public StartWindow()
        {
            InitializeComponent();
            VM = new Melvitia.Turtle.Main.ViewModels.StartWindowViewModel();
            this.DataContext = VM;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Run in background so that the window can be drawn
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += DoWork;
            bw.RunWorkerCompleted += RunWorkerCompleted;
            bw.RunWorkerAsync();
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The licence window appears only when nothing is activated and the start-up licence
            // page has not been switched off; in every other case the main window opens directly.
            if (!TurtleCwl.Instance.IsAnyActivated && Settings.Default.ShowLicOnStart)
            {
                StartLicenceWindow win = new StartLicenceWindow();
                win.DataContext = new StartLicenceWindowVM(win);
                win.Show();
                this.Close();
            }
            else
            {
                MainWindow win = new MainWindow();
                win.Show();
                this.Close();
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker runs on a thread-pool thread that does not carry the program culture, so
            // it is set here before any StrLocal string is read.
            Thread.CurrentThread.CurrentCulture = App.VisionData.ProgramCulture;
            Thread.CurrentThread.CurrentUICulture = App.VisionData.ProgramCulture;

            VM.Detail = StrLocal.FixMainStartWindowPreparing;

            if (ProgramSettingsContainer.ProgramSettings.DataFolder == null)
                ProgramSettingsContainer.ProgramSettings.DataFolder = TurtleConsts.Instance.DefaultDataFolder;

            VM.Title = String.Format(StrLocal.FmtMainStartWindowStarting, TurtleConsts.Instance.AppName);
            VM.Detail = StrLocal.FixMainStartWindowCheckingLicence;

            try
            {
                TurtleCwl.Instance.LoadActivation();
            }
            catch (Exception ex)
            {
                // A failed load is shown and logged but does not stop start-up.
                MessageBox.Show(ex.Message);
                ExcExplorer expl = new ExcExplorer(ex);
                FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingErrorLoadActivation + expl.FullDebug);
            }

            string regKeyOld = null;
            bool regKeyOldFound = false;
            if (!TurtleCwl.Instance.IsActivated(TurtleSubjectEnum.VisionSwRSLogger))
            {
                try
                {
                    string act_file = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), TurtleConsts.Instance.CompanyFolderPart, @"Logger\cwl.key");
                    string reg_file = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), TurtleConsts.Instance.CompanyFolderPart, @"Logger\REGISTER.KEY");

                    // Files over 500 bytes are ignored. The cwl.key text holds the licence key in
                    // characters 0 to 9 and a 44-character activation key from index 11, so index
                    // 10 is skipped.
                    if (File.Exists(act_file) && new FileInfo(act_file).Length <= 500)
                    {
                        try
                        {
                            string all = File.ReadAllText(act_file);
                            regKeyOld = all.Substring(0, 10);
                            // A bad key throws before regKeyOldFound is set, so REGISTER.KEY is
                            // still tried below. Any failure after that point keeps the key as
                            // found.
                            if (!MelvitiaLicence.VerifyLicKey(regKeyOld))
                                throw new Exception("Key is of bad format.");

                            regKeyOldFound = true;

                            string actKey = all.Substring(11, 44);
                            CwlSubject sub = new CwlSubject() { LicKey = regKeyOld, ActivationKey = actKey };

                            // The activation key is accepted only if it matches this machine's
                            // hash for the logger subject. It is then stored, written to the
                            // activation file and reloaded, so TurtleCwl reflects it.
                            if (MelvitiaLicence.CheckActKey(sub, MelvitiaLicence.GenMachineHash(), (byte)TurtleSubjectEnum.VisionSwRSLogger))
                            {
                                TurtleCwl.Instance.ActivatedSubjects.Add(TurtleSubjectEnum.VisionSwRSLogger, sub);

                                TurtleCwl.Instance.SaveCurrentStateToActFile();
                                TurtleCwl.Instance.LoadActivation();
                            }
                        }
                        catch
                        {
                        }
                    }

                    // REGISTER.KEY is only a fallback and yields just the licence key, not an
                    // activation.
                    if (!regKeyOldFound && File.Exists(reg_file) && new FileInfo(reg_file).Length <= 500)
                    {
                        try
                        {
                            regKeyOld = MelvitiaLicence.GetOldLicKeyFromREGISTERKEYFile(File.ReadAllBytes(reg_file));
                            regKeyOldFound = true;
                        }
                        catch
                        {
                        }
                    }

                    if (regKeyOldFound)
                    {
                        App.VisionData.OldLoggerSWKey = regKeyOld;
                        App.VisionData.OldLoggerSWKeyFound = true;
                    }
                }
                catch { }
            }

            // This runs only on the first program start, and only if the import above did not
            // already activate the logger.
            if (Settings.Default.ProgStartedAtFirst && !TurtleCwl.Instance.IsActivated(TurtleSubjectEnum.VisionSwRSLogger) && regKeyOldFound)
            {
                VM.Detail = StrLocal.FixCopyingLicFromOldProgramForDataloggers;

                // A window-less StartLicenceWindowVM serves only to create the activation wizard.
                // The key and the agreement are filled in as a user would, and activation is
                // started.
                StartLicenceWindowActWizVM actWizVM = new StartLicenceWindowVM(null) { Page = 1 }.ActWizVM as StartLicenceWindowActWizVM;
                actWizVM.ActivateWizLicKey = regKeyOld;
                actWizVM.ActivateWizAgreementAccepted = true;
                actWizVM.ActivateWizActivate();

                // Blocks the worker thread, not the UI, polling every 50 ms until the wizard
                // reports that activation has finished.
                while (actWizVM.ActivateWizInProgress)
                {
                    Thread.Sleep(50);
                }
            }

            VM.Detail = StrLocal.FixMainStartWindowReadyToStart;

        }

    }
}
