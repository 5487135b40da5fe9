/*
 * Code-behind for the exporting-data check dialog. It only loads its XAML and sets no data
 * context, so it inherits one from its parent.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.SpecialBlockingDialog
{
    /// <summary>
    /// Interaction logic for CheckExportingDataDialogView.xaml
    /// </summary>
    public partial class CheckExportingDataDialogView : UserControl
    {
        public CheckExportingDataDialogView()
        {
            InitializeComponent();
        }
    }
}
