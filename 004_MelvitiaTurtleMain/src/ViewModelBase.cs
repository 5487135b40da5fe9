/*
 * Empty base so this program's view models derive from the shared library one.
 */
namespace Melvitia.Turtle.Main
{
    public abstract class ViewModelBase : GUICompoment.MVVMCommon.ViewModelBase
    {
    }
}
