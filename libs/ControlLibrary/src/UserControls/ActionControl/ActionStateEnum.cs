namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    /// <summary>
    /// State of one step of an action control.
    /// </summary>
    public enum ActionStateEnum
    {
        Running,
        Done,
        HasWarn,
        Failed
    }
}
