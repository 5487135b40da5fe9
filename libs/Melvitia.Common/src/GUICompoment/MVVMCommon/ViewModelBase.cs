namespace Melvitia.GUICompoment.MVVMCommon
{
    /// <summary>
    /// Base of the view models; it notifies like a model.
    /// </summary>
    public abstract class ViewModelBase : ModelBase
    {
    }
}
