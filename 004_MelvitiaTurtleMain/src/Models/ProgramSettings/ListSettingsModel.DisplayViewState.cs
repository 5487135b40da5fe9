namespace Melvitia.Turtle.Main.Models.ProgramSettings
{
    public static partial class ListSettingsModel
    {
        public static partial class DisplayPointModel
        {
            public partial class DisplaySettingsPoint
            {
                /// <summary>
                /// How the display shows its channels (table, graph, dashboard).
                /// </summary>
                public Melvitia.Display.DisplayController.DisplayViewEnum DisplayViewState { get; set; }
            }
        }
    }
}
