using System.Windows;

namespace Melvitia.Turtle.Main.Views.StartUpViews
{
    /// <summary>
    /// Interaction logic for InstallUpdateWindow.xaml
    /// </summary>
    public partial class InstallUpdateWindow : Window
    {
        /// <summary>
        /// Window whose content and behaviour are defined entirely in its markup.
        /// </summary>
        public InstallUpdateWindow()
        {
            InitializeComponent();
        }
    }
}
