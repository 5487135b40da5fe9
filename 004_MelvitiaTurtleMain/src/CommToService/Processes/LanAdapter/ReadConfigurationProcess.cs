using System;
using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.LanAdapter;
using Melvitia.Turtle.Main.ViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Processes.LanAdapter
{
    /// <summary>
    /// A long-lived process that reads one configuration area per request and then idles until
    /// NextRead asks for another.
    /// </summary>
    class ReadConfigurationProcess : Process, IReadConfProcess
    {
        public class DataReadEventArgs : EventArgs
        {
            public byte[] Data { get; private set; }

            public DataReadEventArgs(byte[] aData)
                : base()
            {
                Data = aData;
            }
        }

        /// <summary>
        /// Event for provides read configuration data, if you want to read another, the method ReadNext
        /// </summary>
        public event EventHandler<DataReadEventArgs> DataReadEvent;

        private bool wantToRead;

        private XPortReadConfRequestData data;

        /// <summary>
        /// Construcor for the process
        /// </summary>
        /// <param name="deviceVM">Input/Output from operations</param>
        public ReadConfigurationProcess(DeviceViewModel deviceVM, AreaEnum firstReadArea)
            : base(deviceVM)
        {
            wantToRead = false;
            // The first area is queued in the constructor, so the first loop pass reads at once.
            NextRead(firstReadArea);
        }

        /// <summary>
        /// Implementation of work for execution command thread
        /// Execute to command
        /// </summary>
        protected override void Work()
        {
            while (!IsStopping)
            {
                // The flag is cleared before the read, so a NextRead made inside the handler of
                // DataReadEvent is kept and the loop reads the next area at once.
                wantToRead = false;
                ActualOperation = new Melvitia.Turtle.Main.CommToService.Operations.LanAdapter.ReadConfigurationOperation(deviceVM, data);
                ActualOperation.Start();

                // An error ends the loop: IsStopping is true once StopByError is set.
                if (ActualOperation.IsError)
                {               
                    StopByError = true;
                }
                else if (this.DataReadEvent != null)
                {
                    // The event is raised on the worker thread, and the handler may call NextRead
                    // to request the following area.
                    this.DataReadEvent.Invoke(this, new DataReadEventArgs((ActualOperation.ResultData as XPortReadConfResponseData).Data));
                }

                while (!IsStopping && !wantToRead)
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Prepare the configuration of process to read next configuration
        /// </summary>
        /// <param name="readArea">Configuration to read</param>
        public void NextRead(AreaEnum readArea)
        {
            // The request is replaced before the flag is set, so the worker never sees the flag
            // without new data.
            this.data = new XPortReadConfRequestData()
            {
                Area = readArea
            };
            wantToRead = true;
        }
    }
}
