using System.Diagnostics;
using System.Windows.Input;
using Melvitia.Turtle.Main.Models.StartUpModels;

namespace Melvitia.Turtle.Main.ViewModels.StartUpViewModels
{
    /// <summary>
    /// The update offered by the news: Install opens the news' link (where the installer is) and
    /// closes the window, so the program ends for the installation; Cancel goes on to the main
    /// window.
    /// </summary>
    class InstallUpdateVM : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// The news that offers the update.
        /// </summary>
        public NewsModel News { get; private set; }

        /// <summary>
        /// Opens the link and closes the window given as the parameter.
        /// </summary>
        public ICommand InstallCommand { get; private set; }

        /// <summary>
        /// Shows the main window and closes the window given as the parameter.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The update of the news.
        /// </summary>
        public InstallUpdateVM(NewsModel news)
        {
            News = news;

            InstallCommand = new RelayCommand(o =>
            {
                Process.Start(new ProcessStartInfo(News.Link));
                if (o is System.Windows.Window)
                    (o as System.Windows.Window).Close();
            });

            CancelCommand = new RelayCommand(o =>
            {
                new MainWindow().Show();
                if (o is System.Windows.Window)
                    (o as System.Windows.Window).Close();
            });
        }

        #endregion
    }
}
