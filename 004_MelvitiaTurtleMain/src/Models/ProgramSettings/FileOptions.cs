/*
 * Serializable settings container for the stored file points; the constructor starts with an empty
 * list, so a fresh instance holds no null.
 */
using System;

using System.Collections.Generic;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel;

namespace Melvitia.Turtle.Main.Models.ProgramSettings
{
    [Serializable]
    public class FileOptions
    {
        public List<FilePointModel.FilePoint> Files { get; set; }

        public FileOptions()
        {
            Files = new List<FilePointModel.FilePoint>();
        }
    }
}
