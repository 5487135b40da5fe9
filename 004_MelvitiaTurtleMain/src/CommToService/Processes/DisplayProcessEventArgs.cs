/*
 * Event data holding one current measured data reading and the PC time attached to it.
 */
using System;
using Melvitia.CommService.Common;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
    public class DisplayProcessEventArgs : EventArgs
    {
        public IReadCurrentMeasuredResponseData CurrentMeasuredData { get; set; }
        public DateTime CurrentMeasuredPCTime { get; set; }
    }
}
