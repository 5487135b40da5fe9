/*
 * Reuses DialogView's layout and resize handling, binding it to
 * BlockingDialogViewModelContainer.Instance as its data context.
 */
using Melvitia.Turtle.Main.Containers;

namespace Melvitia.Turtle.Main.Views.DialogViews
{
    internal class BlockingDialogView : DialogView
    {
        public BlockingDialogView()
        {
            this.DataContext = BlockingDialogViewModelContainer.Instance;
        }
    }
}
