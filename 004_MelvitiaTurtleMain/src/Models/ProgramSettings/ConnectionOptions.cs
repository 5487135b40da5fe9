/*
 * Serializable settings container for the stored connection points; the constructor starts with an
 * empty list, so a fresh instance never holds null here.
 */
using System;

using System.Collections.Generic;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel;

namespace Melvitia.Turtle.Main.Models.ProgramSettings
{
    [Serializable]
    public class ConnectionOptions
    {
        public List<DevicePointSettingsModel.ConnectionPoint> Connections { get; set; }
        public ConnectionOptions()
        {
            Connections = new List<DevicePointSettingsModel.ConnectionPoint>();
        }
        
    }
}
