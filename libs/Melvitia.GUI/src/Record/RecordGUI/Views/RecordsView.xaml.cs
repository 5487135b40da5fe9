using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views
{
    /// <summary>
    /// Shows a file's records (its DataContext is the RecordGUIController).
    /// </summary>
    public partial class RecordsView : UserControl
    {
        public RecordsView()
        {
            InitializeComponent();
        }
    }
}
