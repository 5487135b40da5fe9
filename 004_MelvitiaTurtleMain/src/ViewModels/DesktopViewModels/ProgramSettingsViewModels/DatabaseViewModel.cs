using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using Melvitia.MelvitiaDatabase;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    /// <summary>
    /// The database's page of the program settings: the connection to the database of exported
    /// records, its test and the server's databases (IDatabaseVM: their state and message).
    /// ConnectionTest and EnumerateDBs serve the autodownloader's database page too.
    /// </summary>
    public class DatabaseViewModel : ViewModelBase, IDatabaseVM
    {
        #region Variables

        private string resultMessage;
        private bool connectionTestDuring;
        private bool isVisbleTestConnectionResult;
        private bool isSuccessfulConnectionTestResult;
        private List<string> enumeratedDBs;
        private bool enumeratingDBsInProgress;

        #endregion

        #region Properties

        /// <summary>
        /// The program settings being edited (DBConnPars, SendDataToDBAuto).
        /// </summary>
        public ProgramSettingsModel Data { get; private set; }

        /// <summary>The last test's or listing's message.</summary>
        public string ResultMessage
        {
            get { return resultMessage; }
            set { resultMessage = value; OnPropertyChanged(nameof(ResultMessage)); }
        }

        /// <summary>A connection test runs.</summary>
        public bool ConnectionTestDuring
        {
            get { return connectionTestDuring; }
            set { connectionTestDuring = value; OnPropertyChanged(nameof(ConnectionTestDuring)); }
        }

        /// <summary>The last test's result is shown.</summary>
        public bool IsVisbleTestConnectionResult
        {
            get { return isVisbleTestConnectionResult; }
            set { isVisbleTestConnectionResult = value; OnPropertyChanged(nameof(IsVisbleTestConnectionResult)); }
        }

        /// <summary>The last test connected.</summary>
        public bool IsSuccessfulConnectionTestResult
        {
            get { return isSuccessfulConnectionTestResult; }
            set { isSuccessfulConnectionTestResult = value; OnPropertyChanged(nameof(IsSuccessfulConnectionTestResult)); }
        }

        /// <summary>The server's databases, as last listed.</summary>
        public List<string> EnumeratedDBs
        {
            get { return enumeratedDBs; }
            set { enumeratedDBs = value; OnPropertyChanged(nameof(EnumeratedDBs)); }
        }

        /// <summary>The databases are being listed.</summary>
        public bool EnumeratingDBsInProgress
        {
            get { return enumeratingDBsInProgress; }
            set { enumeratingDBsInProgress = value; OnPropertyChanged(nameof(EnumeratingDBsInProgress)); }
        }

        /// <summary>Tests the connection as entered, on a background thread.</summary>
        public ICommand ConnectionTestCommand { get; private set; }

        #endregion

        #region Constructors

        public DatabaseViewModel(ProgramSettingsModel data)
        {
            Data = data;
            ConnectionTestCommand = new RelayCommand(o =>
            {
                ResultMessage = string.Empty;
                var p = Data.DBConnPars;
                ConnPars connPars = new ConnPars { ServerType = p.ServerType, Server = p.Server, Database = p.Database, OSAuth = p.OSAuth, User = p.User, Password = p.Password };
                new Thread(() => ConnectionTest(connPars, this)) { IsBackground = true, Name = "connectionTestThread" }.Start();
            });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Tests the connection on the caller's thread: vm shows that it runs, then its result.
        /// </summary>
        public static void ConnectionTest(ConnPars connPars, IDatabaseVM vm)
        {
            vm.IsVisbleTestConnectionResult = false;
            vm.ConnectionTestDuring = true;
            CheckServiceabilityResult result = new Cdb(connPars).CheckServiceability();
            vm.IsSuccessfulConnectionTestResult = result == CheckServiceabilityResult.Success;
            vm.ResultMessage = vm.IsSuccessfulConnectionTestResult ? StrLocal.FixMainNotifyDatabaseAvailable
                : StrLocal.FixMainNotifyCannotConnectToDBDescription + result;
            vm.ConnectionTestDuring = false;
            vm.IsVisbleTestConnectionResult = true;
        }

        /// <summary>
        /// Lists the server's databases into vm on a background thread (one listing at a time); a
        /// server that can't be reached leaves the list empty and says why.
        /// </summary>
        public static void EnumerateDBs(ConnPars connPars, IDatabaseVM vm)
        {
            if (vm.EnumeratingDBsInProgress)
                return;
            vm.EnumeratingDBsInProgress = true;
            new Thread(() =>
            {
                try
                {
                    vm.EnumeratedDBs = new Cdb(connPars).GetDatabases();
                }
                catch (Exception exc)
                {
                    vm.EnumeratedDBs = new List<string>();
                    vm.ResultMessage = exc.Message;
                }
                vm.EnumeratingDBsInProgress = false;
            }) { IsBackground = true, Name = "enumerateDBsThread" }.Start();
        }

        #endregion
    }
}
