using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.StartUpViews
{
    /// <summary>
    /// Interaction logic for NewsPnl.xaml
    /// </summary>
    public partial class NewsPnl : UserControl
    {
        /// <summary>
        /// Panel whose content and behaviour are defined entirely in its markup.
        /// </summary>
        public NewsPnl()
        {
            InitializeComponent();
        }
    }
}
