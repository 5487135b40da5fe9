/*
 * Code-behind for the LicenceView; it only builds its XAML-defined content and leaves all
 * behaviour to the markup and bindings.
 */
using System.Windows;
using Melvitia.VisionCommon;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews
{
    /// <summary>
    /// Interaction logic for LicenceView.xaml
    /// </summary>
    public partial class LicenceView
    {
        public LicenceView()
        {
            InitializeComponent();
        }
    }
}
