/*
 * Loads the control's XAML-defined layout through InitializeComponent in its constructor and has
 * no behaviour of its own.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.FileViews.ErrorViews
{
    /// <summary>
    /// Interaction logic for FileIsNotExistPnl.xaml
    /// </summary>
    public partial class FileIsNotExistPnl : UserControl
    {
        public FileIsNotExistPnl()
        {
            InitializeComponent();
        }
    }
}
