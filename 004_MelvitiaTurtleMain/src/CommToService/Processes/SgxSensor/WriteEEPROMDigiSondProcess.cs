/*
 * Writes a byte buffer to the SGX sensor in two 16-byte blocks, one at 0x50 and one at 0x60, each
 * through its own write operation, and flags the process as stopped if a write fails.
 */
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;
using System.Linq;

namespace Melvitia.Turtle.Main.CommToService.Processes.SgxSensor;

internal class WriteEEPROMDigiSondProcess : CommonProcess
{
    private byte[] data;

    public WriteEEPROMDigiSondProcess(SgxSensorViewModel sgxSensorViewModel, byte[] aData) : base(sgxSensorViewModel)
    {
        data = aData;
    }

    protected override void Work()
    {
        // Bytes 0–15 go to 0x50 and bytes 16–31 to 0x60; a 20-byte buffer gives blocks of 16 and 4
        // bytes.
        var dataW = new []{
            new WriteEEPROMDigiSondRequestData(0x50, data.Take(16).ToArray()), 
            new WriteEEPROMDigiSondRequestData(0x60, data.Skip(16).Take(16).ToArray()) 
        };

        int i = 0;
        // Writes run in order, and the loop ends early if the first write fails.
        do
        {
            ActualOperation = new global::Melvitia.Turtle.Main.CommToService.Operations.SgxSensor.ServiceWriteOperation(DeviceVM, dataW[i]);
            ActualOperation.Start();
            i++; 
        } while (!ActualOperation.IsError && (i < 2));

        // Only the last operation started is checked, which is the one that failed or the second
        // write.
        if (ActualOperation.IsError)
        {
            StopByError = true;
        }
    }
}
