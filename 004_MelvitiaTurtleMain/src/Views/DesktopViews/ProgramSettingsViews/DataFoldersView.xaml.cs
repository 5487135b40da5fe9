namespace Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews
{
    /// <summary>
    /// Interaction logic for DataFoldersView.xaml
    /// </summary>
    public partial class DataFoldersView
    {
        public DataFoldersView()
        {
            // Builds the view from its XAML only.
            InitializeComponent();
        }
    }
}
