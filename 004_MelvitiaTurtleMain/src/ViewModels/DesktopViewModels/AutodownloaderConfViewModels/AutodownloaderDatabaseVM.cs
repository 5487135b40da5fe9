/*
 * Edits the database connection settings of an autodownloader configuration, and writes each
 * change straight into Conf.ConnPars. The connection-parameter setters raise a change notification
 * only when the value really changes. Commands can run a connection test on a background thread,
 * list the server's databases, copy in the program-wide connection settings, or open the program's
 * database settings page. The test and the listing are done by static DatabaseViewModel methods,
 * which get this instance as their IDatabaseVM. The status properties (ResultMessage, the progress
 * flags, EnumeratedDBs) have public setters that raise notifications, so any thread that holds
 * this instance can update them.
 */
using Melvitia.AutodownloaderConf;
using Melvitia.MelvitiaDatabase;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{
    public class AutodownloaderDatabaseVM : AutodownloaderItemViewModel, IDatabaseVM
    {
        /// <summary>
        /// Holds the thread from the latest test run. Each run of the command replaces it, without
        /// waiting for the earlier thread or stopping it.
        /// </summary>
        private Thread connectionTestThread = null;

        private string resultMessage;

        private bool connectionTestDuring;

        private bool isVisbleTestConnectionResult;

        private bool isSuccessfulConnectionTestResult;

        private List<string> enumeratedDBs;

        private bool enumeratingDBsInProgress;

        public AutodownloaderDatabaseVM(AutodownloaderConfiguration conf)
            : base(conf)
        {
            InitCommands();
        }

        /// <summary>
        /// EnabledDBServer is derived from ServerType, so a change here raises both names.
        /// </summary>
        public ServerTypeEnum ServerType
        {
            get
            {
                return base.Conf.ConnPars.ServerType;
            }
            set
            {
                if (base.Conf.ConnPars.ServerType != value)
                {
                    base.Conf.ConnPars.ServerType = value;
                    OnPropertyChanged("ServerType");
                    OnPropertyChanged("EnabledDBServer");
                }
            }
        }

        public string Server
        {
            get
            {
                return base.Conf.ConnPars.Server;
            }
            set
            {
                if (base.Conf.ConnPars.Server != value)
                {
                    base.Conf.ConnPars.Server = value;
                    OnPropertyChanged("Server");
                }
            }
        }

        public bool OSAuth
        {
            get
            {
                return base.Conf.ConnPars.OSAuth;
            }
            set
            {
                if (base.Conf.ConnPars.OSAuth != value)
                {
                    base.Conf.ConnPars.OSAuth = value;
                    OnPropertyChanged("OSAuth");
                }
            }
        }

        public string User
        {
            get
            {
                return base.Conf.ConnPars.User;
            }
            set
            {
                if (base.Conf.ConnPars.User != value)
                {
                    base.Conf.ConnPars.User = value;
                    OnPropertyChanged("User");
                }
            }
        }

        public string Password
        {
            get
            {
                return base.Conf.ConnPars.Password;
            }
            set
            {
                if (base.Conf.ConnPars.Password != value)
                {
                    base.Conf.ConnPars.Password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        public string Database
        {
            get
            {
                return base.Conf.ConnPars.Database;
            }
            set
            {
                if (base.Conf.ConnPars.Database != value)
                {
                    base.Conf.ConnPars.Database = value;
                    OnPropertyChanged("Database");
                }
            }
        }

        /// <summary>
        /// A new dictionary is built on each read. Its bool keys match OSAuth: false gives the SQL
        /// authentication label and true gives the Windows one, so a view can bind OSAuth as the
        /// selected key.
        /// </summary>
        public Dictionary<bool, string> Authentication
        {
            get
            {
                Dictionary<bool, string> dictionary = new Dictionary<bool, string>();
                dictionary.Add(false, StrLocal.FixMainAuthenticationSQL);
                dictionary.Add(true, StrLocal.FixMainAuthenticationWindows);
                return dictionary;
            }
        }

        /// <summary>
        /// Unlike the connection setters, this one raises a notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public string ResultMessage
        {
            get
            {
                return resultMessage;
            }
            set
            {
                resultMessage = value;
                OnPropertyChanged("ResultMessage");
            }
        }

        /// <summary>
        /// True for any server type except None. Turning it on always picks PostgreSQL, even if
        /// another type was chosen before it was turned off.
        /// </summary>
        public bool EnabledDBServer
        {
            get
            {
                return ServerType != ServerTypeEnum.None;
            }
            set
            {
                if (value)
                {
                    ServerType = ServerTypeEnum.PostgreSQL;
                }
                else
                {
                    ServerType = ServerTypeEnum.None;
                }
                // ServerType's setter already raises both names when it changes the value. These
                // calls also fire when it did not, for example when setting true while the type is
                // already PostgreSQL.
                OnPropertyChanged("EnabledDBServer");
                OnPropertyChanged("ServerType");
            }
        }

        public bool ConnectionTestDuring
        {
            get
            {
                return connectionTestDuring;
            }
            set
            {
                connectionTestDuring = value;
                OnPropertyChanged("ConnectionTestDuring");
            }
        }

        public bool IsVisbleTestConnectionResult
        {
            get
            {
                return isVisbleTestConnectionResult;
            }
            set
            {
                isVisbleTestConnectionResult = value;
                OnPropertyChanged("IsVisbleTestConnectionResult");
            }
        }

        /// <summary>
        /// Notifies only on a real change, unlike the two flags above.
        /// </summary>
        public bool IsSuccessfulConnectionTestResult
        {
            get
            {
                return isSuccessfulConnectionTestResult;
            }
            set
            {
                if (isSuccessfulConnectionTestResult != value)
                {
                    isSuccessfulConnectionTestResult = value;
                    OnPropertyChanged("IsSuccessfulConnectionTestResult");
                }
            }
        }

        public ICommand ConnectionTestCommand { get; private set; }

        public ICommand EnumerateDBsCmd { get; private set; }

        public ICommand GetConnParsFromProgramCmd { get; private set; }

        public ICommand GoToProgSetDatabaseCommand { get; private set; }

        /// <summary>
        /// Called once from the constructor, so every command is non-null once construction
        /// finishes.
        /// </summary>
        private void InitCommands()
        {
            ConnectionTestCommand = new RelayCommand(delegate
            {
                // Clears the previous outcome before the new test starts, so an old message is not
                // left showing while it runs.
                ResultMessage = string.Empty;
                connectionTestThread = new Thread(() =>
                {
                    DatabaseViewModel.ConnectionTest(base.Conf.ConnPars, this);
                })
                {
                    // As a background thread it does not keep the process alive at exit, even if a
                    // test is still running.
                    IsBackground = true,
                    Name = "connectionTestThread"
                };
                connectionTestThread.Start();
            });
            EnumerateDBsCmd = new RelayCommand(delegate
            {
                // No thread is created here. EnumerateDBs runs on whatever thread executes the
                // command.
                DatabaseViewModel.EnumerateDBs(base.Conf.ConnPars, this);
            });
            GetConnParsFromProgramCmd = new RelayCommand(delegate
            {
                // Copies the six program-wide values one at a time through this class's setters,
                // so each changed value raises its own notification. ServerType goes first, and
                // its setter also refreshes EnabledDBServer.
                ServerType = ProgramSettingsContainer.ProgramSettings.DBConnPars.ServerType;
                Server = ProgramSettingsContainer.ProgramSettings.DBConnPars.Server;
                Database = ProgramSettingsContainer.ProgramSettings.DBConnPars.Database;
                OSAuth = ProgramSettingsContainer.ProgramSettings.DBConnPars.OSAuth;
                User = ProgramSettingsContainer.ProgramSettings.DBConnPars.User;
                Password = ProgramSettingsContainer.ProgramSettings.DBConnPars.Password;
            });
            GoToProgSetDatabaseCommand = new RelayCommand(delegate
            {
                // Navigation goes through the shared container instance, not through this view
                // model.
                ManageDeviceViewModelContainer.Instance.ShowProgramSettingsDatabase();
            });
        }

        /// <summary>
        /// The setter replaces the whole list. List&lt;T&gt; raises no collection events, so the
        /// view only sees a new result when a new list is assigned.
        /// </summary>
        public List<string> EnumeratedDBs
        {
            get
            {
                return enumeratedDBs;
            }
            set
            {
                enumeratedDBs = value;
                OnPropertyChanged("EnumeratedDBs");
            }
        }

        public bool EnumeratingDBsInProgress
        {
            get
            {
                return enumeratingDBsInProgress;
            }
            set
            {
                enumeratingDBsInProgress = value;
                OnPropertyChanged("EnumeratingDBsInProgress");
            }
        }
    }
}
