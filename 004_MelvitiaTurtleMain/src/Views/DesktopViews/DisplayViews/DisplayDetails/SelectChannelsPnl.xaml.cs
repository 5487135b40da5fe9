/*
 * Adds mouse handling to a channel tree: a double click on an item's content toggles the
 * ToggleButton beside it, and ticking a checkbox selects the TreeViewItem that contains it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails
{
    /// <summary>
    /// Interaction logic for SelectChannelsPnl.xaml
    /// </summary>
    public partial class SelectChannelsPnl : UserControl
    {
        public SelectChannelsPnl() {
            InitializeComponent();
        }
        /// <summary>
        /// Expects the ContentPresenter to sit in a Border whose parent Grid holds the ToggleButton
        /// as its first child; other layouts throw, and the empty catch ignores the error.
        /// </summary>
        private void CntPres_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if(e.ClickCount > 1) {
                try {
                    (((((sender as ContentPresenter).Parent as Border).Parent as Grid).Children[0] as ToggleButton).IsChecked) = !((((sender as ContentPresenter).Parent as Border).Parent as Grid).Children[0] as ToggleButton).IsChecked;
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Only a check selects the item; unchecking leaves the tree's selection unchanged.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e) {
            try {
                TreeViewItem treeViewItem = FindAncestor(sender as DependencyObject);
                if(treeViewItem != null) { 
                    if((sender as CheckBox).IsChecked.Value) {
                        treeViewItem.IsSelected = (sender as CheckBox).IsChecked.Value;
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Walks up the visual tree recursively and returns the nearest TreeViewItem ancestor, or
        /// null once the root is passed.
        /// </summary>
        public TreeViewItem FindAncestor(DependencyObject dependencyObject) {
            var parent = VisualTreeHelper.GetParent(dependencyObject);
            if(parent == null)  return null;
            var parentT = parent as TreeViewItem;
            return parentT ?? FindAncestor(parent);
        }
    }
}
