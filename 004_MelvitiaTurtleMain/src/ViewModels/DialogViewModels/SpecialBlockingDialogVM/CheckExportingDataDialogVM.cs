namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM
{
    /// <summary>
    /// Wraps the items shown before export so the dialog can bind to one observable collection.
    /// </summary>
    internal class CheckExportingDataDialogVM : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Collection of the <see cref="CheckExportingDataItemVM"/>
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CheckExportingDataItemVM> CheckExportingDataItemVM { get; private set; }

        #endregion
        #region Constractor
        /// <summary>
        /// Create the <see cref="CheckExportingDataDialogVM"/>.
        /// for create ViewModel for each item in <see cref="System.Collections.Generic.List{ICheckExportingData}"/>
        /// </summary>
        /// <param name="exportingFileVM"><see cref="System.Collections.Generic.List{ICheckExportingData}"/></param>
        public CheckExportingDataDialogVM(System.Collections.Generic.List<ICheckExportingData> exportingFileVM)
        {
            // Set once in the constructor. The setter is private, so the view binds to this same
            // instance for the life of the dialog.
            CheckExportingDataItemVM = new System.Collections.ObjectModel.ObservableCollection<CheckExportingDataItemVM>();

            // Each source item gets its own item view-model, in list order. A null list throws
            // here, and an empty list leaves the collection empty.
            foreach (ICheckExportingData item in exportingFileVM)
            {
                CheckExportingDataItemVM.Add(new CheckExportingDataItemVM(item));
            }
        }
        
        #endregion


    }
}
