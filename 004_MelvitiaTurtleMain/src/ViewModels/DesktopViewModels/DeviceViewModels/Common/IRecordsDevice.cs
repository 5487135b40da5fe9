using System.Windows.Input;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.CommService.Common;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.Models.ProgramSettings;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    /// <summary>
    /// Poskytuje seznam zařízení se záznamy a mechanizmus pro stahování záznamů (Records a Repport)
    /// </summary>
    public interface IRecordsDevice
    {
        
        #region increase/ decrease by converting complex property in to memberwise implementation
        /// <summary>
        /// Device device downloading record property - for data binding.
        /// </summary>
        bool DownloadingRecords { get; set; }

        /// <summary>
        /// Downloading records operation progress.
        /// </summary>
        double DownloadingRecordsProgress { get; set; }

        /// <summary>
        /// Erase records after downloading property - for data binding.
        /// </summary>
        bool EraseDataAfterDownLoad { get; set; }

        /// <summary>
        /// Erasing property for data binding.
        /// </summary>
        bool ErasingMemory { get; set; }

        /// <summary>
        /// Erasing operation progress.
        /// </summary>
        double ErasingRecordsProgress { get; set; }

        /// <summary>
        /// Device is logging property. Device must send new message for set property.
        /// </summary>
        bool IsLogging { get; set; }

        /// <summary>
        /// Reading record property - for data binding.
        /// </summary>
        bool ReadingRecord { get; set; }

        /// <summary>
        /// Can display erase OR not logged records after device detected new logged date ?
        /// </summary>
        bool CanErasaRecordAfterDownload { get; }

        /// <summary>
        /// Ram occupation after connect property. 
        /// </summary>
        int RamOccupation { get; set; }  
        #endregion
        #region Grupa ClearCounter a ClearCounterProgresss

        /// <summary>
        /// False for devices without a counter; counter members apply only when true.
        /// </summary>
        bool HasCounter { get; }     

        /// <summary>
        /// Device clearing counter property.
        /// </summary>
        bool ClearingCounter { get; set; }

        /// <summary>
        /// Clearing counter operation progress.
        /// </summary>
        double ClearingCounterProgress { get; set; }

         #endregion

        #region Commmand přidělené view componencě
        /// <summary>
        /// Device records downloading command holder.
        /// </summary>
        ICommand DownloadRecordsCommand { get; }

        /// <summary>
        /// Device records and logger erasing command holder.
        /// </summary>
        ICommand EraseRecordsCommand { get; }

        #endregion

/// <summary>
/// Command bound to ClearCounter.
/// </summary>
ICommand ClearCounterCommand { get; }
        void ClearCounter();

        /// <summary>
        /// Clear counter process that depends on this device.
        /// </summary>
        Process GetDependentClearCounterProcess();


        /// <summary>
        /// Close file view.
        /// </summary>
        /// <param name="fileViewModel">for closing view model</param>
        void CloseFile(FileViewModel fileViewModel);


        /// <summary>
        /// Start downloading records
        /// </summary>
        /// <param name="usedDefaultFileName">Was the default name used (date_time)
        /// or name with comment</param>
        void StartDownloadRecords(bool usedDefaultFileName);

        /// <summary>
        /// Get specific type of record process.
        /// </summary>
        /// <returns>specific type of record process</returns>
        IRecordProcess GetDownloadRecordsProcess();

        /// <summary>
        /// Add downloaded records to file.
        /// </summary>
        /// <param name="responseData">responded records</param>
        void DownloadRecordsCompleted(OpResponseData responseData);

        /// <summary>
        /// Erase download records and or logger.
        /// </summary>
        void EraseRecords();

        /// <summary>
        /// Show errors about erase memory.
        /// </summary>
        /// <param name="sender">error occurs process</param>
        /// <param name="e">error data</param>
        void OnEraseDataMemoryError(object sender, ProcessStoppedEventArgs e);

        /// <summary>
        /// Get dependent Erase records process.
        /// </summary>
        /// <returns>erase records process</returns>
        Process GetDependentEraseRecordsProcess();

        /// <summary>
        /// Download and/or erase records.
        /// </summary>
        void DownloadDataAndErase();

        /// <summary>
        /// Starts a records download after a configuration write finished.
        /// </summary>
        void DownloadRecordAfterWriteConfiguration(ProcessCompletedEventArgs processData);
        /// <summary>
        /// Saves records to path with a note; returns a string, presumably the file name.
        /// </summary>
        string SaveToFileRecords(IRecordsResponseData responseData, string path, string recordNote);
        /// <summary>
        /// Returns the file view for the given file name.
        /// </summary>
        FileViewModel GetFileViewModel(string fileName);
    }
}
