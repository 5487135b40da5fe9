namespace Melvitia.Turtle.Main.CommToService.Operations
{
    /// <summary>
    /// Marks an operation that switches the device to edit mode and keeps the edit session alive.
    /// </summary>
    public interface IStartEditingOperation
    {
    }
}
