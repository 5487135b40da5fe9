/*
 * Shortcut notification view. After loading its XAML, it takes
 * ShortcutNotifyCentrumContainer.ShortcutNotifyCentrum as its data context, so its bindings read
 * that object.
 */
using Melvitia.Turtle.Main.Containers;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views
{
    /// <summary>
    /// Interaction logic for ShortcutNotifyCentrumView.xaml
    /// </summary>
    public partial class ShortcutNotifyCentrumView : UserControl
    {
        public ShortcutNotifyCentrumView()
        {
            InitializeComponent();
            this.DataContext = ShortcutNotifyCentrumContainer.ShortcutNotifyCentrum;
        }
    }
}
