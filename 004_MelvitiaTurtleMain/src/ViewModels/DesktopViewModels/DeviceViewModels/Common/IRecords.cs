using Melvitia.CommService.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using System;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    /// <summary>
    /// Operations a device view model provides for downloading, erasing and saving records and for
    /// clearing its counter.
    /// </summary>
    public interface IRecords
    {
        bool DownloadingRecords { get; set; }
        double DownloadingRecordsProgress { get; set; }
        bool IsLogging { get; set; }
        bool ReadingRecord { get; set; }
        /// <summary>
        /// As a byte, this ranges from 0 to 255.
        /// </summary>
        byte RamOccupation { get; set; }

        // Counter properties
        bool HasCounter { get; }
        bool ClearingCounter { get; set; }
        double ClearingCounterProgress { get; set; }

        /// <summary>
        /// Clear device counter
        /// </summary>
        void ClearCounter();
        /// <summary>
        /// Download device records
        /// </summary>
        ICommand DownloadRecordsCommand { get; }
        /// <summary>
        /// Erase device records
        /// </summary>
        ICommand EraseRecordsCommand { get; }
        /// <summary>
        /// Clear device counter
        /// </summary>
        ICommand ClearCounterCommand { get; }
        /// <summary>
        /// Saves the records to a file and saves the file to collection.
        /// </summary>
        /// <param name="response">Response data that contains info about records in the device</param>
        ///  <param name="path">Base path to file ( root will be obtained from path.xml )</param>

        ///<param name="dateTime">Save date and time</param>
        ///<param name="recordNote">Save note asociated with records</param>
        string SaveToFileRecords(IRecordsResponseData responseData, string path, int serialNumber, DateTime dateTime, string recordNote);

        /// <summary>
        /// Closes a file previously opened as records.
        /// </summary>
        void CloseFile(FileViewModel fileViewModel);
        void StartDownloadRecords();
        void EraseRecords();

        /// <summary>
        /// Looks up a file view model by its file name.
        /// </summary>
        FileViewModel GetFileViewModel(string fileName);
    }
}
