using System.Windows.Controls;

namespace Melvitia.Display.Views
{
    /// <summary>
    /// Shows a display's channels (its DataContext is the DisplayController).
    /// </summary>
    public partial class DisplayView : UserControl
    {
        public DisplayView()
        {
            InitializeComponent();
        }
    }
}
