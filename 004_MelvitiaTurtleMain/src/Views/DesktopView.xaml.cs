/*
 * Code-behind that builds the control from its XAML and then binds it to the one shared desktop
 * view-model instance.
 */
namespace Melvitia.Turtle.Main.Views {
	using Melvitia.Turtle.Main.Containers;
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for DesktopView.xaml
	/// </summary>
	public partial class DesktopView : UserControl {
		public DesktopView() {
			InitializeComponent();
			DataContext = DesktopViewModelContainer.Instance;
		}
	}
}
