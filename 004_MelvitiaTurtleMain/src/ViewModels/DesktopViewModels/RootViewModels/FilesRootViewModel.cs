using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.FileViews;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.Commeter;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.HomeVM;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.MultiLogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.RSLogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.ULogger;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM;
using Melvitia.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel.FilePointModel;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels
{
    /// <summary>
    /// The files of the tree: the records and configuration files opened, in groups by the device
    /// they came from; opening a file, writing them back to the settings.
    /// </summary>
    public class FilesRootViewModel : RootViewModel
    {
        #region Variables

        private MassExportViewModel massExport;

        #endregion

        #region Properties

        /// <summary>Shows the batch export to the database (a tab of this node).</summary>
        public ICommand MassExportCommand { get; private set; }

        #endregion

        #region Constructors

        public FilesRootViewModel()
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new RootHomePnl(), true) { HeaderTitle = StrLocal.FixMainTabHeaderFilesHome, IsSelected = true });
            MassExportCommand = new RelayCommand(o => ShowMassExport());
        }

        #endregion

        #region Methods

        /// <summary>
        /// The view model of a records file (.msx, .mss, .msb: MSX entries) by the family of its
        /// device; a family without a kind of file, or a file that is missing or doesn't load, opens
        /// as an unknown file.
        /// </summary>
        internal static FileViewModel CreateFileViewModel(string filePath)
        {
            MSXEntries entries = new MSXEntries();
            try
            {
                if (File.Exists(filePath))
                    MSXStorage.LoadFromFile(filePath, out entries);
            }
            catch (Exception ex)
            {
                FileLog.Instance.Append(LogTypeEnum.WARN, StrLocal.FixMainNotifyCannotOpenFile + " " + filePath + ": " + ex.Message);
            }

            switch (entries.DevType)
            {
                case DevType.ULogger:
                    return new ULoggerFileViewModel(filePath, null, entries);
                case DevType.RSLogger:
                    return new RSLoggerFileViewModel(filePath, null, entries);
                case DevType.Commeter:
                    return new CommeterFileViewModel(filePath, null, entries);
                case DevType.Sigfox:
                    return new SgxSensorFileVM(filePath, null, entries);
                case DevType.Multilogger:
                    return new MultiLoggerFileViewModel(filePath, null, entries);
                default:
                    return new UnknownFileViewModel(filePath, null, entries, DeviceFileTypeEnum.Unknown);
            }
        }

        /// <summary>
        /// Every file under this node, its groups' files too.
        /// </summary>
        public ObservableCollection<FileViewModel> GetFiles()
        {
            ObservableCollection<FileViewModel> files = new ObservableCollection<FileViewModel>();
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel ivm in itemsVM)
                {
                    if (ivm is FileViewModel)
                        files.Add(ivm as FileViewModel);

                    if (ivm is FilesGroupViewModel)
                    {
                        foreach (var item in (ivm as FilesGroupViewModel).GetFiles())
                            files.Add(item);
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// The groups directly under this node.
        /// </summary>
        internal List<FilesGroupViewModel> GetGroups()
        {
            lock (lockerItemViewModel)
            {
                return itemsVM.OfType<FilesGroupViewModel>().ToList();
            }
        }

        /// <summary>
        /// Opens a file given by path (a start argument or a second copy's message) and selects it;
        /// a file that is open already is selected.
        /// </summary>
        public void OpenFile(string filePath)
        {
            FileViewModel open = GetFiles().FirstOrDefault(f => string.Equals(f.FilePath, filePath, System.StringComparison.OrdinalIgnoreCase));
            if (open != null)
            {
                open.IsSelected = true;
                return;
            }

            if (!File.Exists(filePath))
                return;

            FileViewModel fileViewModel = CreateFileViewModel(filePath);
            if (fileViewModel == null)
                return;

            AddItemVM(fileViewModel);
            fileViewModel.IsSelected = true;
        }

        /// <summary>
        /// Shows the batch export's tab; its view model, made the first time, goes on exporting
        /// while the tab is closed.
        /// </summary>
        private void ShowMassExport()
        {
            IsSelected = true;
            TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.MassExport);
            if (tab != null)
            {
                SelectedTab = tab;
                return;
            }
            if (massExport == null)
                massExport = new MassExportViewModel();
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.MassExport, new MassExportView { DataContext = massExport })
            {
                HeaderTitle = StrLocal.BatchExportToDB,
                IsSelected = true,
                CanClose = true
            });
        }

        /// <summary>
        /// The exports to the database still running: the files' and the batch export.
        /// </summary>
        internal List<ICheckExportingData> GetExporting()
        {
            List<ICheckExportingData> exporting = GetFiles().Where(f => f.SendingData).Cast<ICheckExportingData>().ToList();
            if (massExport != null && massExport.SendingData)
                exporting.Add(massExport);
            return exporting;
        }

        /// <summary>
        /// Opens the files of the settings, in their groups.
        /// </summary>
        internal void LoadOptions()
        {
            List<FilePoint> points = Properties.Settings.Default.FileOptions.Files;
            foreach (FilePoint point in points)
            {
                if (point is GroupFilePoint)
                {
                    GroupFilePoint groupPoint = point as GroupFilePoint;
                    FilesGroupViewModel group = new FilesGroupViewModel(groupPoint.AssociateDeviceSerialNumber, groupPoint.DeviceDescription);
                    AddItemVM(group);
                    group.LoadSettings(groupPoint.Files);
                }
                else if (point is CommonFilePoint)
                {
                    FileViewModel fileViewModel = ManageDeviceViewModel.GetDependentFileViewModel(point as CommonFilePoint);
                    if (fileViewModel != null)
                        AddItemVM(fileViewModel);
                }
            }
        }

        /// <summary>
        /// Writes one point for each file and group under this node, in tree order.
        /// </summary>
        private void SaveOptions(List<FilePoint> points)
        {
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel ivm in itemsVM)
                {
                    if (ivm is FilesGroupViewModel)
                    {
                        FilesGroupViewModel group = ivm as FilesGroupViewModel;
                        GroupFilePoint groupPoint = new GroupFilePoint() { AssociateDeviceSerialNumber = group.AssociateDeviceSerialNumber, DeviceDescription = group.DeviceDescription };
                        group.SaveOptions(groupPoint.Files);
                        points.Add(groupPoint);
                    }
                    else if (ivm is FileViewModel)
                    {
                        FileViewModel file = ivm as FileViewModel;
                        points.Add(new CommonFilePoint() { FilePath = file.FilePath, HasForeignTab = file.OwnerDeviceViewModel != null });
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the settings' file points by the files and groups of the tree (in memory; the
        /// program's exit saves the settings).
        /// </summary>
        public void SaveOptions()
        {
            Properties.Settings.Default.FileOptions.Files.Clear();
            SaveOptions(Properties.Settings.Default.FileOptions.Files);
        }

        #endregion
    }
}
