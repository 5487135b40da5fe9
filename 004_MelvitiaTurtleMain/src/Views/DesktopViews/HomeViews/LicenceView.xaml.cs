using System.Windows;
using Melvitia.VisionCommon;
using Melvitia.Types;
using Melvitia.Common.NetStandard;
using Melvitia.Turtle.Main.Managers;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews
{
    /// <summary>
    /// Interaction logic for LicenceView.xaml
    /// </summary>
    public partial class LicenceView
    {
        public LicenceView()
        {
            // Builds the view from its XAML only.
            InitializeComponent();
        }
    }
}
