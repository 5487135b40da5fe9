using System;
using Melvitia.CommService.Common;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
    /// <summary>
    /// Interface for devices with configuration write.
    /// </summary>
    public interface IWriteConfigurationProcess
    {
        /// <summary>
        /// Last write operation has download record.
        /// </summary>
        bool DownloadedRecord { get; }

        /// <summary>
        /// Fires before start configuration. / event run in other thread/
        /// </summary>
        event EventHandler StartWriteConfigurationEvent;

        /// <summary>
        /// Sets write configuration operation data.
        /// </summary>
        /// <param name="writeConfData">write configuration data</param>
        void SetWriteConfData(OpRequestData writeConfData);
    }
}
