using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Exceptions;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.ULogger;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.ULoggerService
{
    /// <summary>
    /// The ULogger's device logs in the service dialog: its service log and JSON buffer read from
    /// the service memory and shown as text (up to the first erased or zero byte), saved to a file,
    /// erased (written over with erased bytes).
    /// </summary>
    internal class DeviceLogsVM : ViewModelBase
    {
        #region Constants
        private const uint JSONBufferAddress = 0x8e480000;
        private const int JSONBufferPages = 256;
        private const int PageLength = 256;
        #endregion

        #region Variables
        private readonly ULoggerViewModel uLoggerVM;
        private string logText;
        private bool isRunning;
        #endregion

        #region Properties
        /// <summary>The log read last, or what became of the last job.</summary>
        public string LogText
        {
            get { return logText; }
            set { logText = value; OnPropertyChanged("LogText"); }
        }

        /// <summary>Runs the job its parameter (DeviceLogsItemEnum) names.</summary>
        public RelayCommand RunCommand { get; private set; }

        /// <summary>Saves LogText to a file the user names.</summary>
        public RelayCommand SaveCommand { get; private set; }
        #endregion

        #region Constructors
        public DeviceLogsVM(ULoggerViewModel aULoggerVM)
        {
            uLoggerVM = aULoggerVM;
            RunCommand = new RelayCommand(o => Run((DeviceLogsItemEnum)o));
            SaveCommand = new RelayCommand(o => Save());
        }
        #endregion

        #region Events
        /// <summary>The dialog's buttons may be used (false while a job runs).</summary>
        internal event EventHandler<BoolChangeEventArgs> ChangeCanButtonsEvent;
        #endregion

        #region Methods
        private void Run(DeviceLogsItemEnum item)
        {
            if (isRunning)
                return;
            bool isServiceLog = item == DeviceLogsItemEnum.readServiceLog || item == DeviceLogsItemEnum.eraseServiceLog;
            bool isRead = item == DeviceLogsItemEnum.readServiceLog || item == DeviceLogsItemEnum.readJSONBuffer;
            // The service log lies elsewhere below firmware 1.14.
            bool isOld = uLoggerVM.DeviceInfoULogger != null && uLoggerVM.DeviceInfoULogger.IsFwLess114;
            uint address = isServiceLog ? (isOld ? 0x8e460000 : 0x8e3c0000) : JSONBufferAddress;
            int pages = isServiceLog ? (isOld ? 512 : 6144) : JSONBufferPages;
            Process process = isRead
                ? new ServiceReadProcess(uLoggerVM, new ULoggerServiceReadRequestData { Address = address, NumPages = pages })
                : (Process)new ServiceWriteProcess(uLoggerVM, new ULoggerServiceWriteRequestData { Address = address, Data = Enumerable.Repeat((byte)0xFF, pages * PageLength).ToArray() });
            process.CompletedEvent += (s, e) =>
            {
                LogText = isRead ? ToText(((ULoggerServiceReadResponseData)e.ResponseData).Data) : "";
                if (isRead && !isServiceLog && LogText.Length == 0)
                    LogText = StrLocal.JSONBufferIsEmpty;
                End();
            };
            process.StoppedEvent += (s, e) =>
            {
                LogText = StrLocal.OperationIsFailed + (e.Error == null ? "" : " " + new ExcExplorer(e.Error).UserMessage);
                End();
            };
            isRunning = true;
            ChangeCanButtonsEvent?.Invoke(this, new BoolChangeEventArgs(false));
            LogText = isRead ? StrLocal.FixMainServiceReading : StrLocal.FixMainServiceWritting;
            process.Start();
        }

        /// <summary>The text of a log: its bytes up to the first erased (0xFF) or zero byte.</summary>
        private static string ToText(byte[] data)
        {
            int end = Array.FindIndex(data, b => b == 0xFF || b == 0);
            return Encoding.ASCII.GetString(data, 0, end < 0 ? data.Length : end);
        }

        private void End()
        {
            isRunning = false;
            ChangeCanButtonsEvent?.Invoke(this, new BoolChangeEventArgs(true));
        }

        private void Save()
        {
            var dialog = new SaveFileDialog { Filter = "Text|*.txt" };
            if (dialog.ShowDialog() == true)
                File.WriteAllText(dialog.FileName, LogText ?? "");
        }
        #endregion
    }
}
