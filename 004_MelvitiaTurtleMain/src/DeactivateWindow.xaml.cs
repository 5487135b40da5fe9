using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// Interaction logic for DeactivateWindow.xaml
    /// </summary>
    public partial class DeactivateWindow : Window
    {
        /// <summary>
        /// Window for releasing all activated modules online; its view model is assigned from
        /// outside, not in this constructor.
        /// </summary>
        public DeactivateWindow()
        {
            InitializeComponent();
        }
    }
}
