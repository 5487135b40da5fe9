/*
 * Runs the service dialog for one multilogger. Construction builds an InputAdjustmentViewModel for
 * each of input numbers 0 to 3 when the device info is a ConfigurationMultiLogger, creates the
 * commands, and shows the action choice panel once the initializing wait finishes. The commands
 * swap Content between the action choice, the probe adjustment and two configuration-restore
 * views, with CanBack tracking whether a sub-view is open. Closing stops the stored
 * EnterServiceModeProcess, waits for the device to leave service mode and hides the dialog through
 * the shared container.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.MultiLoggersSevice;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.MultiLoggersSevice
{
    /// <summary>
    /// View model pro garnet main service
    /// </summary>
    public class MainServiceViewModel : WaintingViewModel
    {
        #region [Properties]

        /// <summary>
        /// Kept so that CloseCommand can stop it; it is stored before the device view model's null
        /// check and is not checked itself.
        /// </summary>
        internal EnterServiceModeProcess EnterServiceModeProcess { get; private set; }
        
        /// <summary>
        /// Gets view model dane ridici jednotky, ktera se servisuje
        /// </summary>
        public MultiLoggerViewModel MultiLoggerViewModel { get; private set; }

        /// <summary>
        /// CanClose stays false until the initializing wait finishes and is cleared again as soon
        /// as closing starts.
        /// </summary>
        private bool canClose;
        /// <summary>
        /// Gets or sets a value indicating whether gets or sets informaci, zda lze zavrit tento dialog
        /// </summary>
        public bool CanClose
        {
            get
            {
                return this.canClose;
            }

            set
            {
                this.canClose = value;
                this.OnPropertyChanged("CanClose");
            }
        }


        /// <summary>
        /// CanBack is true while a sub-view is shown in place of the action choice panel.
        /// </summary>
        private bool canBack;
        /// <summary>
        /// Gets or sets a value indicating whether CanBack
        /// </summary>
        public bool CanBack
        {
            get
            {
                return this.canBack;
            }

            set
            {
                this.canBack = value;
                this.OnPropertyChanged("CanBack");
            }
        }


        /// <summary>
        /// Set by InitProbeAdjustment, true only when the device info is a
        /// ConfigurationMultiLogger.
        /// </summary>
        private bool canProbeAdjustment;
        /// <summary>
        /// Gets or sets a value indicating whether CanProbeAdjustment
        /// </summary>
        public bool CanProbeAdjustment
        {
            get
            {
                return this.canProbeAdjustment;
            }

            set
            {
                this.canProbeAdjustment = value;
                this.OnPropertyChanged("CanProbeAdjustment");
            }
        }
        
        /// <summary>
        /// Holds four entries when probe adjustment is possible and stays null otherwise.
        /// </summary>
        private ObservableCollection<InputAdjustmentViewModel> inputs;
        /// <summary>
        /// Gets or sets value of inputs
        /// </summary>
        public ObservableCollection<InputAdjustmentViewModel> Inputs
        {
            get { return inputs; }
            set
            {
                inputs = value;
                this.OnPropertyChanged("Inputs");
            }
        }


        private InputAdjustmentViewModel selectedInput;
        /// <summary>
        /// Gets or sets vybrana zalozka
        /// </summary>
        public InputAdjustmentViewModel SelectedInput
        {
            get
            {
                return this.selectedInput;
            }

            // A change is raised only for a different instance, so assigning the current tab again
            // is silent.
            set
            {
                if (this.selectedInput != value)
                {
                    this.selectedInput = value;
                    OnPropertyChanged("SelectedInput");
                }
            }
        }

        #endregion [Properties]


        /// <summary>
        /// InitProbeAdjustment runs before the commands exist and before the wait, and each MiniDin
        /// input's view model starts its EEPROM read while it is built, so opening the dialog
        /// already starts those reads.
        /// </summary>
        internal MainServiceViewModel(MultiLoggerViewModel multiLoggerVM, EnterServiceModeProcess enterServiceModeProcess)
        {
            this.EnterServiceModeProcess = enterServiceModeProcess;

            if (multiLoggerVM == null)
            {
                throw new System.ArgumentNullException("multiLoggerVM");
            }

            this.MultiLoggerViewModel = multiLoggerVM;
            canClose = false;
            canBack = false;

            InitProbeAdjustment();
            InitCommands();

            // Waiting is passed the initializing text, a 100 ms pause and an action that enables
            // closing and shows the action choice panel.
            Waiting(
                StrLocal.FixMainServiceInitializing,
                () => Thread.Sleep(100),
                () =>
                {
                    CanClose = true;
                    Content = new ServiceActionTypePnl();
                });
        }


        #region [Commands]

        private void InitCommands()
        {

            // Closing clears CanClose first, stops the service mode process, then polls
            // IsServiceMode every 100 ms for at most 10*10 = 100 rounds, about 10 seconds; the
            // dialog is hidden after the loop whether or not service mode has ended.
            CloseCommand = new RelayCommand(
               delegate(object o)
               {
                   CanClose = false;
                   
                   this.EnterServiceModeProcess.Stop();
                   Waiting(
                       StrLocal.FixMainServiceWaiting,
                       () =>
                       {
                           for (int i = 0, a = 10; MultiLoggerViewModel.IsServiceMode && i < a * 10; i++) 
                           {
                               Thread.Sleep(100);
                           }
                       },
                       () => { ServiceDialogViewModelContainer.Instance.IsVisible = false; });

               }
               );

            // Back returns to the action choice panel, which is the top level, so CanBack is
            // cleared.
            BackCommand = new RelayCommand(
               delegate(object o)
               {
                   Content = new ServiceActionTypePnl();
                   CanBack = false;
               }
               );
            
            // button probe adjustment
            ProbeAdjustmentCommand = new RelayCommand(
                delegate(object o)
                {
                    CanBack = true;
                    Content = new ProbeAdjustmentPnl();
                }
                );


            // button default factory configuration
            DefaultFactoryConfigurationCommand = new RelayCommand(
                delegate(object o)
                {
                    CanBack = true;
                    RestoreFactoryConfiguration();
                }
                );

            ConfigurationFromFileCommand = new RelayCommand(
                delegate(object o)
                {
                    CanBack = true;
                    RestoreConfigurationFromFile();
                }
                );
        }


        /// <summary>
        /// Gets control close command
        /// </summary>
        public RelayCommand CloseCommand { get; private set; }

        /// <summary>
        /// Gets ProbeAdjustmentCommand
        /// </summary>
        public RelayCommand ProbeAdjustmentCommand { get; private set; }


        /// <summary>
        /// Gets DefaultFactoryConfigurationCommand
        /// </summary>
        public RelayCommand DefaultFactoryConfigurationCommand { get; private set; }


        /// <summary>
        /// Gets ConfigurationFromFileCommand
        /// </summary>
        public RelayCommand ConfigurationFromFileCommand { get; private set; }


        /// <summary>
        /// Gets BackCommand
        /// </summary>
        public RelayCommand BackCommand { get; private set; }
        
        #endregion [Commands]


        #region [Probe Adjustment]

        /// <summary>
        /// Input numbers 0 to 3 are looked up in conf.Inputs. A number with no input gives null,
        /// whose view model only shows the not-set panel, so the collection always has four tabs.
        /// If numbers repeat, FirstOrDefault takes the first match, and the tab for input 0 is
        /// selected.
        /// </summary>
        private void InitProbeAdjustment()
        {
            Thread.Sleep(100);
            if (MultiLoggerViewModel.DeviceInfoData != null && MultiLoggerViewModel.DeviceInfoData is ConfigurationMultiLogger)
            {
                CanProbeAdjustment = true;

                ConfigurationMultiLogger conf = (ConfigurationMultiLogger)MultiLoggerViewModel.DeviceInfoData;

                Inputs = new ObservableCollection<InputAdjustmentViewModel>();
                for (int i = 0; i < 4; i++)
                {
                    DeviceInput di = conf.Inputs.FirstOrDefault(inp => inp.Number == i);

                    InputAdjustmentViewModel inputAdjVM = new InputAdjustmentViewModel(di, MultiLoggerViewModel);
                    Inputs.Add(inputAdjVM);

                    if (i == 0)
                    {
                        this.SelectedInput = inputAdjVM;
                        Thread.Sleep(100);
                    }
                }
            }
            else
            {
                CanProbeAdjustment = false;
            }
        }
        
        #endregion [Probe Adjustment]


        #region [Default factory configuration]

        /// <summary>
        /// The restore view model is given the device and bound as the new view's DataContext; when
        /// it raises EndRestoreConfigurationEvent, CanBack is set true again.
        /// </summary>
        private void RestoreFactoryConfiguration()
        {
            RestoreConfigurationViewModel RestoreFactoryConfigurationViewModel = new RestoreFactoryConfigurationViewModel(MultiLoggerViewModel);
            RestoreFactoryConfigurationViewModel.EndRestoreConfigurationEvent +=
                (sender, e) =>
                {
                    this.CanBack = true;
                };

            Content = new RestoreFactoryConfigurationView() { DataContext = RestoreFactoryConfigurationViewModel };
        }

        #endregion [Default factory configuration]


        #region [Configuration From File]

        /// <summary>
        /// Same pattern as the factory restore, but with the from-file view model and its view.
        /// </summary>
        private void RestoreConfigurationFromFile()
        {
            RestoreConfigurationFromFileViewModel RestoreFactoryConfigurationViewModel = new RestoreConfigurationFromFileViewModel(MultiLoggerViewModel);
            RestoreFactoryConfigurationViewModel.EndRestoreConfigurationEvent +=
                (sender, e) =>
                {
                    this.CanBack = true;
                };
            
            Content = new RestoreConfigurationFromFileView() { DataContext = RestoreFactoryConfigurationViewModel };          
        }

        #endregion [Configuration From File]
    }
}
