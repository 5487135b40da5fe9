/*
 * Service dialog control. After its XAML is loaded, its data context is set to
 * ServiceDialogViewModelContainer.Instance, so every binding in the markup resolves against that
 * view model.
 */
using Melvitia.Turtle.Main.Containers;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews
{
    /// <summary>
    /// Interaction logic for ServiceDialogView.xaml
    /// </summary>
    public partial class ServiceDialogView : UserControl
    {
        public ServiceDialogView()
        {
            InitializeComponent();
            this.DataContext = ServiceDialogViewModelContainer.Instance;
        }
    }
}
