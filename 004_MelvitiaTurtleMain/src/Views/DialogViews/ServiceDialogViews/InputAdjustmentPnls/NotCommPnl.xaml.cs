/*
 * Panel that shows an error message, and optionally a title, in two text blocks filled right after
 * the XAML loads.
 */
using System.Windows;
using System.Windows.Controls;


namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls
{
    /// <summary>
    /// Interaction logic for NotCommPnl.xaml
    /// </summary>
    public partial class NotCommPnl : UserControl
    {
        /// <summary>
        /// TitleTbk keeps whatever text its XAML gives it.
        /// </summary>
        public NotCommPnl(string errorMessage)
        {
            InitializeComponent();
            ErrorTbk.Text = errorMessage;
        }

        public NotCommPnl(string title, string errorMessage)
        {
            InitializeComponent();
            TitleTbk.Text = title;
            ErrorTbk.Text = errorMessage;
        }
    }
}
