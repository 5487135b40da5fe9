using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.MultiLoggersSevice
{
    /// <summary>
    /// Interaction logic for MainServiceView.xaml
    /// </summary>
    public partial class MainServiceView : UserControl
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public MainServiceView()
        {
            // InitializeComponent loads the XAML markup and must run before any named element of
            // the view is used.
            InitializeComponent();
        }
    }
}
