using System;
using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.Turtle.Main.CommToService.Operations.LanAdapter;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Processes.LanAdapter
{
    /// <summary>
    /// A long-lived process that writes one configuration area per request and waits for NextWrite
    /// between writes.
    /// </summary>
    class WriteConfigurationProcess : Process
    {
        public event EventHandler WriteCompletedEvent;

        private bool wantToWrite;

        private XPortWriteConfRequestData data;

        public WriteConfigurationProcess(DeviceViewModel deviceVM, AreaEnum area, byte[] aData, bool last)
            : base(deviceVM)
        {
            NextWrite(area, aData, last);
        }

        protected override void Work()
        {
            while (!IsStopping)
            {
                // As with reads, the flag is cleared before the write, so a NextWrite made inside
                // the completion handler is kept and runs next.
                wantToWrite = false;
                ActualOperation = new WriteConfigurationOperation(deviceVM, data);
                ActualOperation.Start();

                if (ActualOperation.IsError)
                {
                    // An error ends the loop: IsStopping is true once StopByError is set.
                    StopByError = true;
                }
                else if (this.WriteCompletedEvent != null)
                {
                    this.WriteCompletedEvent.Invoke(this, new EventArgs());
                }

                while (!IsStopping && !wantToWrite)
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Prepare the configuration of process to write next configuration
        /// </summary>
        /// <param name="readArea">Configuration area to write</param>
        public void NextWrite(AreaEnum readArea, byte[] aData, bool last)
        {
            this.data = new XPortWriteConfRequestData()
            {
                Area = readArea,
                Data = aData,
                ResetRequested = last
            };
            wantToWrite = true;
        }
    }
}
