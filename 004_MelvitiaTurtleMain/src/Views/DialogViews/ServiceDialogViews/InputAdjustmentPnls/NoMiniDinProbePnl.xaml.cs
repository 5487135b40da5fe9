/*
 * Panel that shows one description text and falls back to a localized resource string when no
 * custom text is given. Each constructor loads the XAML before touching the named text block,
 * which does not exist until then.
 */
using System.Windows;
using System.Windows.Controls;


namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls
{
    /// <summary>
    /// Interaction logic for NoMiniDinProbePnl.xaml
    /// </summary>
    public partial class NoMiniDinProbePnl : UserControl
    {
        public NoMiniDinProbePnl()
        {
            InitializeComponent();
            DescriptionTbk.Text = Melvitia.Turtle.Main.Resources.StrLocal.CannotAdjustThisInputType;
        }

        public NoMiniDinProbePnl(string description)
        {
            InitializeComponent();

            // A null description and an empty one both produce the default message.
            if (string.IsNullOrEmpty(description))
            {
                DescriptionTbk.Text = Melvitia.Turtle.Main.Resources.StrLocal.CannotAdjustThisInputType;
                return;
            }
            DescriptionTbk.Text = description;
        }
    }
}
