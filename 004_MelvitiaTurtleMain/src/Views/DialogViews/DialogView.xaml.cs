/*
 * Dialog control that, each time its main grid is resized, sizes its second row to its content
 * when there is room and gives it a proportional share when there is not.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews
{
    /// <summary>
    /// Interaction logic for DialogView.xaml
    /// </summary>
    public partial class DialogView : UserControl
    {
        public DialogView()
        {
            InitializeComponent();
            mainGrid.SizeChanged += MainGrid_SizeChanged;
        }

        private void MainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Row 1 sizes to content only while the main grid is taller than the three inner grids
            // plus a fixed 175 (70+80+25). For example, inner grids totalling 300 need a main grid
            // taller than 475; otherwise row 1 falls back to a 15* share.
            if(mainGrid.ActualHeight > (messageGrid.ActualHeight + titleGrid.ActualHeight + buttonGrid.ActualHeight + 70 + 80 + 25))
            {
                mainGrid.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Auto);
            }
            else
            {
                mainGrid.RowDefinitions[1].Height = new GridLength(15, GridUnitType.Star);
            }
        }
    }
}
