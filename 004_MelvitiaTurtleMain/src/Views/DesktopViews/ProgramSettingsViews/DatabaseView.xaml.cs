/*
 * Code-behind for the database settings view that refreshes the list of databases each time a
 * combo box drop-down opens. It copies the current connection parameters out of the
 * DatabaseViewModel's data and hands that copy, together with the view model, to
 * DatabaseViewModel.EnumerateDBs.
 */
using Melvitia.MelvitiaDatabase;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;
using System;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews
{
    /// <summary>
    /// Interaction logic for DatabaseView.xaml
    /// </summary>
    public partial class DatabaseView
    {
        public DatabaseView()
        {
            InitializeComponent();
        }

        private void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            var cb = (ComboBox)sender;

            // Nothing happens when the DataContext is not a DatabaseViewModel, for example while
            // it is still null before binding.
            if (DataContext is DatabaseViewModel)
            {
                var vm = DataContext as DatabaseViewModel;
                var m = vm.Data;
                // A fresh ConnPars built from the current values is passed instead of the model's
                // own DBConnPars object, so edits made in the form up to this moment are used.
                DatabaseViewModel.EnumerateDBs(new ConnPars
                {
                    ServerType = m.DBConnPars.ServerType,
                    Server = m.DBConnPars.Server,
                    Database = m.DBConnPars.Database,
                    OSAuth = m.DBConnPars.OSAuth,
                    User = m.DBConnPars.User,
                    Password = m.DBConnPars.Password,
                }, vm);
            }
        }
    }
}
