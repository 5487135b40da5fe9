/*
 * Window that keeps itself centred on the primary screen by recomputing its position on every size
 * change. The second constructor also chooses transparency, giving the window a 2-pixel border
 * when transparency is on and none when it is off.
 */
using System.Windows;

namespace Melvitia.Turtle.Main.Views.StartUpViews
{
    /// <summary>
    /// Interaction logic for NewsWindow.xaml
    /// </summary>
    public partial class NewsWindow : Window
    {
        public NewsWindow()
        {
            InitializeComponent();
            SizeChanged += NewsWindow_SizeChanged;
        }

        /// <summary>
        /// Constructor with allow transparency
        /// </summary>
        /// <param name="allowTran">Whether the window allows transparency</param>
        public NewsWindow(bool allowTran)
        {
            InitializeComponent();

            // WPF allows AllowsTransparency to be changed only before the window is shown, so it
            // is set here in the constructor.
            AllowsTransparency = allowTran;

            if(allowTran)
            {
                BorderThickness = new Thickness(2);
            }
            else
            {
                BorderThickness = new Thickness(0);
            }                 
            
            SizeChanged += NewsWindow_SizeChanged;
        }

        private void NewsWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Centring subtracts half the window from half the screen. A 1920x1080 screen with an
            // 800x600 window gives Left = 960-400 = 560 and Top = 540-300 = 240.
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight;

            double width = Width;
            double height = Height;

            //Set top left
            Left = screenWidth / 2 - width / 2;
            Top = screenHeight / 2 - height / 2;
        }
    }
}
