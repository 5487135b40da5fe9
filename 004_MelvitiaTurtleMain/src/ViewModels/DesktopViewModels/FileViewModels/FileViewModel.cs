using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using System.IO;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels
{
    /// <summary>
    /// A records or configuration file opened in the files' tree (the kinds of file derive from
    /// it): its path, whether it still exists, closing it.
    /// </summary>
    public abstract class FileViewModel : BaseOnDeviceViewModel
    {
        #region Variables

        private bool isExist = true;

        #endregion

        #region Properties

        /// <summary>The file's full path.</summary>
        public string FilePath { get; private set; }

        /// <summary>The file's name, shown in the tree.</summary>
        public string Title
        {
            get { return Path.GetFileName(FilePath); }
        }

        /// <summary>False once the file is gone from the disk (ManagerDevice checks it every second).</summary>
        public bool IsExist
        {
            get { return isExist; }
            private set
            {
                if (isExist != value)
                {
                    isExist = value;
                    OnPropertyChanged(nameof(IsExist));
                }
            }
        }

        #endregion

        #region Constructors

        protected FileViewModel(string filePath)
        {
            FilePath = filePath;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks whether the file is still on the disk.
        /// </summary>
        public void CheckIsExist()
        {
            IsExist = File.Exists(FilePath);
        }

        /// <summary>
        /// Closes the file: its tab in the device that downloaded it, and its item in the tree.
        /// </summary>
        public void CloseFile()
        {
            if (OwnerDeviceViewModel is IRecordsDevice)
                ((IRecordsDevice)OwnerDeviceViewModel).CloseFile(this);

            if (Parent is RootViewModel)
                (Parent as RootViewModel).RemoveViewModel(this);
        }

        #endregion
    }
}
