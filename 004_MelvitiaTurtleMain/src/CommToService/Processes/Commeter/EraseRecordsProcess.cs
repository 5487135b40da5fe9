/*
 * Erases a Commeter's records by handing OperationProcess an erase operation through the
 * CreateOperation override.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.Commeter;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter;

namespace Melvitia.Turtle.Main.CommToService.Processes.Commeter
{
    /// <summary>
    /// Erases the Commeter's records.
    /// </summary>
    class EraseRecordsProcess : OperationProcess
    {
        public EraseRecordsProcess(CommeterVM commeterVM) : base(commeterVM)
        {
        }

        /// <summary>
        /// Builds a new operation on each call, bound to deviceVM.
        /// </summary>
        protected override Operation CreateOperation()
        {
            // The ULogger class of the same name isn't imported here; this one comes from the
            // usings above.
            return new EraseDataMemoryOperation(deviceVM);
        }
    }
}
