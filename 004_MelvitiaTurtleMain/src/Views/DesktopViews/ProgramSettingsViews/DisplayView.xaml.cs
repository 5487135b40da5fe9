namespace Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews
{
    /// <summary>
    /// Interaction logic for DisplayView.xaml
    /// </summary>
    public partial class DisplayView
    {
        public DisplayView()
        {
            // Builds the view from its XAML only.
            InitializeComponent();
        }

    }
}
