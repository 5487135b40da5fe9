namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{
    /// <summary>
    /// Part of AutodownloaderConfVM as a submodel for view part
    /// </summary>
    public interface IAutodownloadConfAndWaitingPanel
    {
        /// <summary>
        /// The configuration shown by the panel.
        /// </summary>
        AutodownloaderConf.AutodownloaderConfiguration Conf { get;}

        void RemoveWaitingPnl();
        /// <summary>
        /// True when the panel serves the program's own autodownload.
        /// </summary>
        bool IsProgramHomeAdwnl { get; }
    }
}
