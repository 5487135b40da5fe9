namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// Where a configuration is shown: a file's tab, a file's detail, or the device's tab in the
    /// program.
    /// </summary>
    public enum ConfigurationViewEnum
    {
        Normal,
        Detail,
        Turtle
    }
}
