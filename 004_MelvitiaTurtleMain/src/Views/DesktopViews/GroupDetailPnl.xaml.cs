namespace Melvitia.Turtle.Main.Views.DesktopViews
{
    /// <summary>
    /// Interaction logic for GroupDetailPnl.xaml
    /// </summary>
    public partial class GroupDetailPnl
    {
        public GroupDetailPnl()
        {
            // Builds the panel from its XAML only.
            InitializeComponent();
        }
    }
}
