/*
 * WPF UserControl code-behind; the constructor just builds the visual tree declared in the
 * matching XAML file.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for EraseRecordedData.xaml
    /// </summary>
    public partial class EraseRecordedData : UserControl
    {
        public EraseRecordedData()
        {
            InitializeComponent();
        }
    }
}
