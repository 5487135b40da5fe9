using System;
using System.Linq;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM
{
    /// <summary>
    /// The exports still running when the main window closes, in one observable collection: the
    /// dialog closes when the last ends, or when the user doesn't wait.
    /// </summary>
    internal class CheckExportingDataDialogVM : ViewModelBase, IShowCustomContentVM
    {
        #region Properties

        /// <summary>
        /// Collection of the <see cref="CheckExportingDataItemVM"/>
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CheckExportingDataItemVM> CheckExportingDataItemVM { get; private set; }

        /// <summary>
        /// Closes the dialog (the blocking dialog sets it).
        /// </summary>
        public Action CloseDialogAction { get; set; }

        /// <summary>
        /// Closes the dialog without waiting for the exports.
        /// </summary>
        public ICommand CloseCommand { get; private set; }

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
                item.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(ICheckExportingData.SendingData) && !exportingFileVM.Any(i => i.SendingData))
                        CloseDialogAction?.Invoke();
                };
            }
            CloseCommand = new RelayCommand(o => CloseDialogAction?.Invoke());
        }
        
        #endregion


    }
}
