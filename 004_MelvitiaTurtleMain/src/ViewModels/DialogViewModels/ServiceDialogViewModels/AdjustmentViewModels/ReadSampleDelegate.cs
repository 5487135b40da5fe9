/*
 * Signature for reading one adjustment sample, chosen by a byte index.
 */
namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels
{
    internal delegate DeviceChannelAdjustmentReadSampleResult ReadSampleDelegate(byte ValueIndex);
}
