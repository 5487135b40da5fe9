/*
 * UserControl with no behavior in code: its constructor calls InitializeComponent to build the
 * layout from XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.MultiLoggersSevice
{
    /// <summary>
    /// Interaction logic for MultiLoggerCalibrationView.xaml
    /// </summary>
    public partial class MultiLoggerCalibrationView : UserControl
    {
        public MultiLoggerCalibrationView()
        { 
            InitializeComponent();
        }
    }
}
