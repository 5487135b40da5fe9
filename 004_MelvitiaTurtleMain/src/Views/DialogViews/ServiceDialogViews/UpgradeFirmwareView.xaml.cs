/*
 * WPF UserControl; the constructor only loads the visual tree declared in XAML.
 */
using System.Windows.Controls;


namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews
{
	/// <summary>
	/// Interaction logic for UpgradeFirmwareView.xaml
	/// </summary>
	public partial class UpgradeFirmwareView : UserControl
	{ 
	public UpgradeFirmwareView()
        {
            InitializeComponent();
        } 
	}
}
