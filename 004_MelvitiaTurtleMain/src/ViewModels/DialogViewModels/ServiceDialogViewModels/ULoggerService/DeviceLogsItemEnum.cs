/*
 * Four device log actions: read or erase the service log or the JSON buffer.
 */
namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.ULoggerService
{
    public enum DeviceLogsItemEnum
    {
        readServiceLog,
        eraseServiceLog,
        readJSONBuffer,
        eraseJSONBuffer
    }
}
