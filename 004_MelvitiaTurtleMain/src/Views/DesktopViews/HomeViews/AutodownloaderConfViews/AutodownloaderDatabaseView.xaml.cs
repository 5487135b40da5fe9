/*
 * Code-behind for a WPF user control whose one handler, when a combo box opens, calls
 * DatabaseViewModel.EnumerateDBs with the bound view model and its configured connection
 * parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for AutodownloaderDatabaseView.xaml
    /// </summary>
    public partial class AutodownloaderDatabaseView : UserControl
    {
        public AutodownloaderDatabaseView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every drop-down open, so each call uses the connection parameters as they stand
        /// at that moment; with any other DataContext type nothing happens.
        /// </summary>
        private void SetCb1_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            if (this.DataContext is AutodownloaderDatabaseVM)
            {
                AutodownloaderDatabaseVM model = this.DataContext as AutodownloaderDatabaseVM;
                DatabaseViewModel.EnumerateDBs(model.Conf.ConnPars, model);
            }
        }
    }
}
