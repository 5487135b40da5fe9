using System.Windows.Controls;
using System.Windows.Threading;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.ServiceUtils.EventHandlers;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// Holds a configuration shown in the program: its view model and a plain view of it. The
    /// controllers of the device families derive from it.
    /// </summary>
    public class ConfigurationGUIController
    {
        #region Variables
        private ContentControl mainView;
        #endregion

        #region Properties
        public ConfigurationViewEnum ViewType { get; private set; }

        public Melvitia.Configuration.Types.Configuration Configuration { get { return MainViewModel.Configuration; } }

        public ConfigurationMainViewModel MainViewModel { get; private set; }

        /// <summary>The dispatcher of the window that shows the view.</summary>
        protected Dispatcher Dispatcher { get; private set; }

        /// <summary>The view of the configuration: its view model as content, made on first use.</summary>
        public ContentControl MainView
        {
            get
            {
                if (mainView == null)
                    mainView = new ContentControl { Content = MainViewModel, DataContext = MainViewModel };
                return mainView;
            }
        }
        #endregion

        #region Constructors
        public ConfigurationGUIController(ConfigurationViewEnum viewType, Melvitia.Configuration.Types.Configuration configuration, Dispatcher dispatcher)
        {
            ViewType = viewType;
            Dispatcher = dispatcher;
            MainViewModel = new ConfigurationMainViewModel(configuration);
        }
        #endregion

        #region Methods
        /// <summary>Passes a message of the configuration's checks and builders to the log.</summary>
        protected void OnLogMessage(LogMessageEventArgs e)
        {
            LogMessageEvent?.Invoke(this, e);
        }
        #endregion

        #region Events
        public event LogMessageEventHandler LogMessageEvent;
        #endregion
    }
}
