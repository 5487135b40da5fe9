/*
 * Backs a startup news window for a NewsModel: the window height follows the news flags, and each
 * of three commands opens the next window and then closes the window passed as the command
 * parameter.
 */
using System.Windows.Input;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.StartUpModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;

namespace Melvitia.Turtle.Main.ViewModels.StartUpViewModels
{
    class NewsViewModel : ViewModelBase
    {
        public NewsModel News { get; private set; }
        /// <summary>
        /// 200 for a new version with no DB API change and no HTML; 500 when all three flags are
        /// true; any other mix, or null news, gives 350.
        /// </summary>
        public double HeightWindow
        {
            get
            {
                if (News != null && News.IsNewVersion == true && News.IsNewDBAPI == false && News.HasHTML == false)
                    return 200;
                else if (News != null && News.IsNewVersion == true && News.IsNewDBAPI == true && News.HasHTML == true)
                    return 500;
                else
                    return 350;
            }
            // Setters discard values, so bindings can write back without effect; the width is
            // fixed at 450.
            set { }
        }
        public double WidthWindow { get { return 450; } set { } }

        public NewsViewModel(NewsModel news)
        {
            News = news;

            OKCommand = new RelayCommand(o =>
            {
                // Only OK stores this news id as the last one seen; Remind opens the main window
                // without storing it.
                ProgramSettingsContainer.ProgramSettings.LastIdNews = News.Id;
                new MainWindow().Show();
                if (o is System.Windows.Window)
                    (o as System.Windows.Window).Close();
            });

            RemindCommand = new RelayCommand(o =>
            {
                new MainWindow().Show();
                if (o is System.Windows.Window)
                    (o as System.Windows.Window).Close();
            });

            InstallUpdateCommand = new RelayCommand(o =>
            {
                Views.StartUpViews.InstallUpdateWindow installWindow = new Views.StartUpViews.InstallUpdateWindow();
                // The install window gets the same NewsModel through its own view model, and this
                // path opens no main window.
                installWindow.DataContext = new InstallUpdateVM(News);
                installWindow.Show();
                if (o is System.Windows.Window)
                    (o as System.Windows.Window).Close();
            });
        }

        public ICommand OKCommand { get; private set; }
        public ICommand RemindCommand { get; private set; }
        public ICommand InstallUpdateCommand { get; private set; }
    }
}
