/*
 * Reads the firmware file the user picks and checks that it is not empty. It then sends the file
 * to the device with an UpgradeFWOperation, which runs on a background thread. Each step is added
 * as an action whose state, comment and progress show how it went. The dialog's buttons are
 * disabled from the start of the run until SetResult ends it. The two subclasses only narrow the
 * kind of device the constructor takes.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Melvitia.CommService.Common.OperationThreads.FlashMonitor;
using Melvitia.Exceptions;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Turtle.ControlLibrary.UserControls.ActionControl;
using Melvitia.Turtle.Main.CommToService.Operations.FlashMonitor;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels
{
    /// <summary>
    /// A device's firmware upgrade in the service dialog: the firmware file the user picks is
    /// loaded and sent to the device (UpgradeFWOperation, in its flash monitor), the steps shown
    /// as they run.
    /// </summary>
    public class UpgradeFirmwareVM : ActionControlVM
    {
        #region Variables
        private readonly DeviceViewModel deviceVM;
        #endregion

        #region Constructors
        public UpgradeFirmwareVM(DeviceViewModel aDeviceVM)
        {
            deviceVM = aDeviceVM;
        }
        #endregion

        #region Events
        /// <summary>The dialog's buttons may be used (false while the upgrade runs).</summary>
        internal event EventHandler<BoolChangeEventArgs> ChangeCanButtonsEvent;
        #endregion

        #region Methods
        protected override void ActionButtonCommand(object o)
        {
            var dialog = new OpenFileDialog();
            // Because of the short-circuit, the warning is shown only once a file is picked;
            // without a file, or without a Yes, nothing changes and the dialog stays before the
            // run.
            if (dialog.ShowDialog() != true || BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, StrLocal.FixMainDlgFwUpgradeTitle,
                StrLocal.FixServiceUpgradeFW_WarningDeviceMustNotDisCon) != DialogResultEnum.Yes)
                return;
            IsBeforeRun = false;
            ChangeCanButtonsEvent?.Invoke(this, new BoolChangeEventArgs(false));
            NewAction(StrLocal.FixServiceUpgradeFW1_LoadFWFile);
            byte[] firmware;
            try
            {
                firmware = File.ReadAllBytes(dialog.FileName);
            }
            catch (Exception ex)
            {
                // A file that can't be read ends the run failed, with the reason in the load
                // step's comment.
                actualAction.Comment = StrLocal.FixServiceLoadFirmwareFileErrorDesc1 + " " + new ExcExplorer(ex).UserMessage;
                SetResult(false);
                return;
            }
            // An empty file is refused as invalid firmware before anything reaches the device.
            if (firmware.Length == 0)
            {
                actualAction.Comment = StrLocal.FixInvalidFirmwareData;
                SetResult(false);
                return;
            }
            actualAction.State = ActionStateEnum.Done;
            NewAction(StrLocal.FixServiceUpgradeFW5_UpgradeFirmware);
            var operation = new UpgradeFWOperation(deviceVM, new FlashMonitorUpgradeFWRequestData { Data = firmware });
            // The percent is cast to a byte for the step's progress, so 57 shows as 57.
            operation.ProgressPercentEvent += (s, e) => actualAction.ProgressValue = (byte)e.ProgressPercent;
            // Start and the reading of its result run on a background thread, so the dialog isn't
            // blocked; IsBackground lets the program exit without waiting for it.
            new Thread(() =>
            {
                operation.Start();
                if (operation.Error != null)
                    actualAction.Comment = new ExcExplorer(operation.Error).UserMessage;
                // The upgrade counts as done only when the operation both finished and had no
                // error; an error's message is already kept as the step's comment.
                SetResult(operation.IsDone && !operation.IsError);
            }) { IsBackground = true }.Start();
        }

        /// <summary>Ends the step that runs and the upgrade; the dialog's buttons come back.</summary>
        protected override void SetResult(bool isDone)
        {
            // This also runs on the background thread when the upgrade ends, so the step's state,
            // the base's result and the event are all set there.
            actualAction.State = isDone ? ActionStateEnum.Done : ActionStateEnum.Failed;
            base.SetResult(isDone);
            ChangeCanButtonsEvent?.Invoke(this, new BoolChangeEventArgs(true));
        }
        #endregion
    }

    /// <summary>The ULogger's firmware upgrade.</summary>
    internal class ULoggerUpgradeFirmwareVM : UpgradeFirmwareVM
    {
        public ULoggerUpgradeFirmwareVM(ULoggerViewModel uLoggerVM) : base(uLoggerVM) { }
    }

    /// <summary>The SGX sensor's firmware upgrade.</summary>
    internal class SgxSensorUpgradeFirmwareVM : UpgradeFirmwareVM
    {
        public SgxSensorUpgradeFirmwareVM(SgxSensorViewModel sgxSensorVM) : base(sgxSensorVM) { }
    }
}
