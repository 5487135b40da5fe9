using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel.FilePointModel;

namespace Melvitia.Turtle.Main.ViewModels
{
    /// <summary>
    /// The files' part of the tree, and ManagerDevice, which refreshes the devices and the files.
    /// </summary>
    public partial class ManageDeviceViewModel
    {
        #region Properties

        /// <summary>
        /// The record and configuration files opened, in their groups.
        /// </summary>
        public FilesRootViewModel Files { get; private set; }

        #endregion

        #region Methods

        partial void InitFiles()
        {
            Files = new FilesRootViewModel() { Title = Resources.StrLocal.FixMainFilesRootModelTitle };
            roots.Add(Files);
        }

        partial void LoadFiles()
        {
            Files.LoadOptions();
            // A file path given at the start (argument or a second copy's pipe) opens now.
            if (TurtleConsts.Instance.StartWithParam && TurtleConsts.Instance.FilePathStartupEventArgs != null)
            {
                TurtleConsts.Instance.StartWithParam = false;
                Files.OpenFile(TurtleConsts.Instance.FilePathStartupEventArgs);
            }
            ManagerDevice.Start();
        }

        /// <summary>
        /// The file view model of a saved file point, by the file's kind.
        /// </summary>
        public static FileViewModel GetDependentFileViewModel(CommonFilePoint commonFilePoint)
        {
            return FilesRootViewModel.CreateFileViewModel(commonFilePoint.FilePath);
        }

        #endregion
    }
}
