namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM
{
    /// <summary>
    /// One export in the dialog of exports still running: its title, whether it runs and how far
    /// it has got, following its source.
    /// </summary>
    internal class CheckExportingDataItemVM : ViewModelBase
    {
        #region Variables

        private readonly ICheckExportingData data;

        #endregion

        #region Properties

        /// <summary>What is exported (the file's name).</summary>
        public string Title => data.Title;

        /// <summary>The export still runs.</summary>
        public bool SendingData => data.SendingData;

        /// <summary>How far the export has got, in percent.</summary>
        public int SendingDataProgress => data.SendingDataProgress;

        #endregion

        #region Constructors

        public CheckExportingDataItemVM(ICheckExportingData data)
        {
            this.data = data;
            data.PropertyChanged += (sender, e) => OnPropertyChanged(e.PropertyName);
        }

        #endregion
    }
}
