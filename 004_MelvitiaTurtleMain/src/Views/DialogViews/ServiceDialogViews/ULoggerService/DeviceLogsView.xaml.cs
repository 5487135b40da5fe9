/*
 * WPF UserControl code-behind that only loads its XAML layout in the constructor.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.ULoggerService
{
    /// <summary>
    /// Interaction logic for DeviceLogsView.xaml
    /// </summary>
    public partial class DeviceLogsView : UserControl
    {
        public DeviceLogsView()
        {
            InitializeComponent();
        }
    }
}
