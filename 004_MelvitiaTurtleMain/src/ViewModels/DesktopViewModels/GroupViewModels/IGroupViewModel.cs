/*
 * Exposes group removal both as a bindable command and as a direct method.
 */
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels
{
    public interface IGroupViewModel
    {
        ICommand RemoveGroupCommand { get; }

        void RemoveGroup();
    }
}
