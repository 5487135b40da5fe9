/*
 * Collects a diagnostic package from a logger device and saves it as a file on the desktop. The
 * constructor builds the view and starts a configuration read. When that read completes, it starts
 * a records download, and that download's completion or stop starts a background worker. The
 * worker reads a service log, a JSON buffer and, when the download did not supply one, an
 * operating log. Each step stores its bytes in one shared MSXEntriesULogger and maps its progress
 * into its own slice of ProgressValue. The worker's completion saves the file, selects it in
 * Explorer and adds the buttons.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.MSXUtils;
using Melvitia.MSXUtils.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls;
using Melvitia.VisionCommon;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    public class GetSupportFileDialogVM : DialogViewModel
    {
        /// <summary>
        /// Invoked by the battery-exchange button after the dialog hides. If it is left null, that
        /// button only closes the dialog.
        /// </summary>
        public Action WantBattExchangeAction;

        #region Fields

        /// <summary>
        /// Passed to every operation in the chain; also supplies the serial number, firmware info,
        /// firmware-version check and battery flag.
        /// </summary>
        private ULoggerViewModel deviceViewModel;

        /// <summary>
        /// Accumulates every block read from the device. It is created in the constructor with the
        /// target path and written to disk once, in SaveAndShowFile.
        /// </summary>
        private MSXEntriesULogger mSXEntriesULogger;

        private bool isDownRecData;

        private bool isDownServLog;

        private bool isDownJSONBuffer;

        /// <summary>
        /// Set when the records download returned a non-empty operating log, so the background
        /// worker skips its own operating-log read.
        /// </summary>
        private bool isOperatingArea;

        /// <summary>
        /// Overall progress from 0 to 100. Each step maps its own 0 to 100 into a fixed slice
        /// through ComputeProgress.
        /// </summary>
        private int progressValue;

        private string errorMessage;

        private Visibility errorMessageVisibility;

        private Visibility operationCompleteVisibility;

        #endregion
        #region Prop

        public Visibility ErrorMessageVisibility
        {
            get { return errorMessageVisibility; }
            set
            {
                errorMessageVisibility = value;
                OnPropertyChanged(nameof(ErrorMessageVisibility));
            }
        }

        public Visibility OperationCompleteVisibility
        {
            get { return operationCompleteVisibility; }
            set
            {
                operationCompleteVisibility = value;
                OnPropertyChanged(nameof(OperationCompleteVisibility));
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        public int ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                OnPropertyChanged(nameof(ProgressValue));
            }
        }

        #endregion

        #region Ctor

        public GetSupportFileDialogVM(string title, ULoggerViewModel aDeviceViewModel) : base(title, "")
        {
            deviceViewModel = aDeviceViewModel;
            // Both panels start hidden. The error panel appears only when the configuration read
            // stops, and the completion panel only after the file is saved.
            ErrorMessageVisibility = Visibility.Collapsed;
            OperationCompleteVisibility = Visibility.Collapsed;
            isDownRecData = false;
            isDownServLog = false;
            isDownJSONBuffer = false;
            // The view is a WPF control, so it is created through the application dispatcher in
            // case the constructor runs off the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MessageContent = new GetSupportFileDialogView();
            });
            InitNewDialog();
            // A missing serial number becomes 0 and still yields a file name.
            int serialNumber = deviceViewModel.SerialNumber.GetValueOrDefault();
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // The "diag_" prefix is joined with a name built from the serial number and the
            // current time, and the file is placed on the user's desktop.
            string fileName = $"diag_{MSXEntries.MakeFileName(serialNumber, DateTime.Now)}";
            string baseFilePath = System.IO.Path.Combine(filePath, fileName);
            mSXEntriesULogger = new MSXEntriesULogger(baseFilePath, TurtleConsts.Instance.GetPCInfo());
            // Only the DEVINFO section is requested. This read starts the chain, and its handlers
            // decide whether the records download follows.
            ReadConfigurationProcess operation = new ReadConfigurationProcess(deviceViewModel, new ULoggerReadConfRequestData { SectionsMask = Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.ULoggerProtocol.MemSectionsEnum.DEVINFO });
            // Example: a reported 50 percent gives 0 + (int)(50 × 0.08) = 4.
            operation.ProgressPercentEvent += (object sender, Operation.ProgressPercentEventArgs e) =>
            {
                // для того чтобы 8% было зарезервировано для операции с конфигурацией
                // вычисляем соответствующий %.
                ProgressValue = ComputeProgress(e.ProgressPercent, 0, 8);
            };
            operation.StoppedEvent += ReadConfigurationProcess_StoppedEvent;
            operation.CompletedEvent += ReadConfigurationProcess_CompletedEvent;
            operation.Start();
        }

        #endregion

        /// <summary>
        /// A stopped configuration read ends the chain. Nothing is downloaded or saved, and the
        /// user only gets the error text and a Close button.
        /// </summary>
        private void ReadConfigurationProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            // показать, что была ошибка.
            ShowErrorMessage(Resources.StrLocal.OperationIsFailed);
            ShowCloseButton();
        }

        private void ReadConfigurationProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // Expects ULoggerReadConfResponseData. Both the configuration block and the
            // device-info block come from this one response.
            ULoggerReadConfResponseData responseData = e.ResponseData as ULoggerReadConfResponseData;
            mSXEntriesULogger.DevConfBlock = new MSXBlock(2, responseData.ConfData);
            mSXEntriesULogger.DevInfoBlock = new MSXBlock(2, responseData.DeviceInfoData);

            DownloadRecordsProcces process = new DownloadRecordsProcces(deviceViewModel);
            // Example: a reported 50 percent gives ComputeProgress(50, 10, 45) = 10 + (int)(50 ×
            // 0.35) = 27.
            process.ProgressPercentEvent += (object sender, Operation.ProgressPercentEventArgs e1) =>
            {
                // для того чтобы 35% было зарезервировано для операции с забором данных.
                // вычисляем соответствующий %.
                // 10% - для операции с конфигурацией
                ProgressValue = ComputeProgress(e1.ProgressPercent, 10, 45);
            };
            process.StoppedEvent += DownloadRecordsProcces_StoppedEvent;
            process.CompletedEvent += DownloadRecordsProcces_CompletedEvent;
            process.Start();
        }

        /// <summary>
        /// A stopped records download does not end the chain. The logs are still read and the file
        /// is still saved, without the data and RAM blocks.
        /// </summary>
        private void DownloadRecordsProcces_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            isDownRecData = false;
            DownloadDeviceLogs();
        }

        private void DownloadRecordsProcces_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            ULoggerReadDataMemoryResponseData responseData = e.ResponseData as ULoggerReadDataMemoryResponseData;
            mSXEntriesULogger.DevDataBlock = new MSXBlock(1, responseData.Data);
            mSXEntriesULogger.DevRamBlock = new MSXBlock(1, responseData.RamUcData);
            // The operating log is stored only when it is present and non-empty; otherwise the
            // worker reads it separately.
            if (responseData.OperatingLogData != null && responseData.OperatingLogData.Length > 0)
            {
                mSXEntriesULogger.DevOperatingAreaBlock = new MSXBlock(1, responseData.OperatingLogData);
                isOperatingArea = true;
            }
            // Replaces the device-info block taken from the configuration read when the records
            // response carries its own.
            if (responseData.ReadConfDataULogger != null && responseData.ReadConfDataULogger.DeviceInfoData != null)
            {
                mSXEntriesULogger.DevInfoBlock = new MSXBlock(2, responseData.ReadConfDataULogger.DeviceInfoData);
            }
            isDownRecData = true;
            DownloadDeviceLogs();
        }

        /// <summary>
        /// The log reads run on a BackgroundWorker, so DoWork executes off the calling thread.
        /// Saving and button setup happen afterwards, in RunWorkerCompleted.
        /// </summary>
        private void DownloadDeviceLogs()
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += BackgroundWorker_DoWork;
            bw.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            bw.RunWorkerAsync();
        }

        #region BackgroundWorker
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // считать сервисный лог.
            // для этого мы должны проверить версию ПО. если она 114 и ниже, то для чтения сервисного лога мы должны указывать другие данные.
            ULoggerServiceReadRequestData requestData = new ULoggerServiceReadRequestData();
            // A null device view model or missing device info falls to the else branch, which
            // holds the settings for newer firmware.
            if (deviceViewModel != null && deviceViewModel.DeviceInfoULogger != null && deviceViewModel.DeviceInfoULogger.IsFwLess114)
            {
                requestData.Address = 0x8e460000;
                requestData.NumPages = 512;
            }
            else
            {
                requestData.Address = 0x8e3c0000;
                requestData.NumPages = 6144;
            }
            ServiceReadOperation operation = new ServiceReadOperation(deviceViewModel, requestData);
            // Example: a reported 100 percent gives 50 + (int)(100 × 0.35) = 85.
            operation.ProgressPercentEvent += (object sender1, Operation.ProgressPercentEventArgs e1) =>
            {
                // для того чтобы 35% было зарезервировано для операции с сервисным логом.
                // вычисляем соответствующий %.
                // 10% - для операции с конфигурацией
                // 45% - для операции с чтением данных памяти
                ProgressValue = ComputeProgress(e1.ProgressPercent, 50, 85);
            };
            operation.Start();

            // IsDone and IsError are checked right after Start returns. A failed read leaves the
            // service block unset, and the worker carries on to the JSON buffer.
            if (operation.IsDone && !operation.IsError)
            {
                byte[] servBlockBytes = (operation.ResultData as ULoggerServiceReadResponseData).Data;
                byte[] servicePasswordCrypt = new byte[servBlockBytes.Length];
                byte pass = 0x4D;
                // Each byte is XORed with the single-byte value in pass before the block is
                // stored. Applying the same XOR again restores the bytes.
                for (int i = 0; i < servBlockBytes.Length; i++)
                {
                    servicePasswordCrypt[i] = (byte)(servBlockBytes[i] ^ pass);
                }
                mSXEntriesULogger.DevServiceBlock = new MSXBlock(1, servicePasswordCrypt);
                isDownServLog = true;
            }
            else
            {
                isDownServLog = false;
            }

            // считать json
            requestData = new ULoggerServiceReadRequestData
            {
                Address = 0x8e480000,
                NumPages = 256,
            };
            operation = new ServiceReadOperation(deviceViewModel, requestData);
            operation.ProgressPercentEvent += (object sender1, Operation.ProgressPercentEventArgs e1) =>
            {
                // для того чтобы 4% было зарезервировано для операции с json.
                // вычисляем соответствующий %.
                // 10% - для операции с конфигурацией
                // 45% - для операции с чтением данных памяти
                // 35% - для операции с сервисным логом
                ProgressValue = ComputeProgress(e1.ProgressPercent, 90, 94);
            };
            operation.Start();

            // As with the service log, a failed read only leaves this block unset.
            if (operation.IsDone && !operation.IsError)
            {
                mSXEntriesULogger.DevJSONBufferBlock = new MSXBlock(1, (operation.ResultData as ULoggerServiceReadResponseData).Data);
                isDownJSONBuffer = true;
            }
            else
            {
                isDownJSONBuffer = false;
            }

            // The operating log is read here only when the records download did not supply one;
            // otherwise progress jumps straight to 100.
            if (!isOperatingArea)
            {
                // считать эксплуатационный лог.
                requestData = new ULoggerServiceReadRequestData
                {
                    Address = 0x8e440000,
                    NumPages = 256,
                };
                operation = new ServiceReadOperation(deviceViewModel, requestData);
                operation.ProgressPercentEvent += (object sender1, Operation.ProgressPercentEventArgs e1) =>
                {
                    // для того чтобы 5% было зарезервировано для операции с эксплуатационным логом.
                    // вычисляем соответствующий %.
                    // 10% - для операции с конфигурацией
                    // 45% - для операции с чтением данных памяти
                    // 35% - для операции с сервисным логом
                    // 4% - для операци с json
                    ProgressValue = ComputeProgress(e1.ProgressPercent, 95, 100);
                };
                operation.Start();

                if (operation.IsDone && !operation.IsError)
                {
                    mSXEntriesULogger.DevOperatingAreaBlock = new MSXBlock(1, (operation.ResultData as ULoggerServiceReadResponseData).Data);
                    isOperatingArea = true;
                }
                else
                {
                    isOperatingArea = false;
                }
            }
            else
            {
                ProgressValue = 100;
            }
        }


        /// <summary>
        /// Runs after all the reads, whether or not each succeeded. Buttons keep the order they are
        /// added in, so a battery-exchange button, when shown, precedes Close.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SaveAndShowFile();
            AddBattExchangeButton();
            ShowCloseButton();
        }

        private void SaveAndShowFile()
        {
            // The record-info block is built last, from an empty user-info string, the firmware
            // info, the current time and the program ID.
            string userInfo = String.Empty;
            byte[] recInfo = MSXEntriesFactory.GetRawDataForRecInfoBlock(deviceViewModel.fw, DateTime.Now, TurtleConsts.Instance.ProgramID, userInfo);
            mSXEntriesULogger.RecInfoBlock = new MSXBlock(1, recInfo);
            // Writes every block assigned so far; blocks whose reads failed are simply not set.
            MSXStorage.SaveToFile(mSXEntriesULogger);
            // Explorer opens with the saved file selected through its "/select," argument. The
            // file name is quoted so that paths with spaces work.
            System.Diagnostics.Process.Start("explorer.exe", string.Format("/select, \"{0}\"", mSXEntriesULogger.FileName));
            OperationCompleteVisibility = Visibility.Visible;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the error panel and sets its text; each property raises its own change
        /// notification.
        /// </summary>
        private void ShowErrorMessage(string errorMessage)
        {
            ErrorMessageVisibility = Visibility.Visible;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Each call appends a new Close button, which hides the dialog through IsVisible.
        /// </summary>
        private void ShowCloseButton()
        {
            Buttons.Add(new DialogButtonViewModel(Turtle.Main.Resources.StrLocal.Close, (o) => { IsVisible = false; } ));
        }

        private void AddBattExchangeButton()
        {
            // Added only when the device reports a battery to exchange.
            if (deviceViewModel.HasBatteryToExchange)
            {
                Buttons.Add(new DialogButtonViewModel(Turtle.Main.Resources.StrLocal.FixMainDlgRSLoggerBatteryExchangeInfoTitle, GoToBattExchange));
            }
        }
        /// <summary>
        /// Hides the dialog before invoking the callback. A null callback means the click only
        /// closes the dialog.
        /// </summary>
        private void GoToBattExchange(object o)
        {
            IsVisible = false;
            (WantBattExchangeAction as Action)?.Invoke();
        }

        /// <summary>
        /// Подсчитать значение выполнения операции в процентах в диапазоне min и max.
        /// </summary>
        private int ComputeProgress(double value, int min, int max)
        {
            // Maps a value from 0 to 100 linearly onto min..max, truncating the fraction. Example:
            // value 40, min 90, max 94 gives koef 0.04, and 40 × 0.04 = 1.6, truncated to 1, so
            // the result is 91.
            int res = min;
            double koef = (double)(max - min) / 100;
            res += (int)(value * koef);
            return res;
        }
        #endregion
    }
}
