namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews
{
    /// <summary>
    /// Interaction logic for todel.xaml
    /// </summary>
    public partial class todel
    {
        public todel()
        {
            // Builds the panel from its XAML only.
            InitializeComponent();
        }
}
}
