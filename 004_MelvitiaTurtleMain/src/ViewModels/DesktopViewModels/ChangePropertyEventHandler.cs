namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    /// <summary>
    /// Delegate for fire event property changed on a tab item.
    /// </summary>
    /// <param name="sender">tab item which event fire</param>
    /// <param name="e">changed property data</param>
    public delegate void ChangePropertyEventHandler(TabItemViewModel sender, ChangePropertyEventArgs e);
}
