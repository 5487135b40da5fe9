/*
 * Serializable settings container for the stored display points; the constructor starts with an
 * empty list, so a fresh instance never holds null.
 */
using System;

using System.Collections.Generic;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel;

namespace Melvitia.Turtle.Main.Models.ProgramSettings
{
    [Serializable]
    public class DisplayOptions
    {
        public List<DisplayPointModel.DisplayPoint> Displays { get; set; }

        public DisplayOptions()
        {
            Displays = new List<DisplayPointModel.DisplayPoint>();
        }
    }
}
