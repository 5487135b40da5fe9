/*
 * Edits where the autodownloader stores downloaded files: the destination folder and the subfolder
 * scheme in Conf.FileStorerConf. A null folder stands for the default. The getter shows that
 * default as the program's common data folder path but never stores it. The browse command stores
 * a chosen path, the default command resets the folder to null, and a third command opens the
 * recording page of program settings.
 */
using Melvitia.AutodownloaderConf;
using Melvitia.Turtle.Main.Containers;
using System.Windows.Forms;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{
    public class AutodownloaderDestFolderVM : AutodownloaderItemViewModel
    {
        public AutodownloaderDestFolderVM(AutodownloaderConfiguration conf)
            : base(conf)
        {
            InitCommands();
        }

        public string DestFolder
        {
            get
            {
                // Null is kept in the configuration as the marker for "use the default". Only the
                // displayed value is replaced by the common data folder path.
                if (base.Conf.FileStorerConf.DestFolder == null)
                {
                    return ((Melvitia.Types.AppConsts)TurtleConsts.Instance).CommonDataFolderPath;
                }
                return base.Conf.FileStorerConf.DestFolder;
            }
            set
            {
                if (base.Conf.FileStorerConf.DestFolder != value)
                {
                    base.Conf.FileStorerConf.DestFolder = value;
                    OnPropertyChanged("DestFolder");
                }
            }
        }

        public FileStorerSubfolderByEnum SubfolderBy
        {
            get
            {
                return base.Conf.FileStorerConf.SubfolderBy;
            }
            set
            {
                if (base.Conf.FileStorerConf.SubfolderBy != value)
                {
                    base.Conf.FileStorerConf.SubfolderBy = value;
                    OnPropertyChanged("SubfolderBy");
                }
            }
        }

        public RelayCommand BrowseDataFolderCommand { get; private set; }

        public RelayCommand DefaultDataFolderCommand { get; private set; }

        public RelayCommand GoToProgSetRecordCommand { get; private set; }

        private void InitCommands()
        {
            BrowseDataFolderCommand = new RelayCommand(delegate
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                // Cancelling the dialog leaves the folder as it was.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    DestFolder = folderBrowserDialog.SelectedPath;
                }
            });
            DefaultDataFolderCommand = new RelayCommand(delegate
            {
                // Stores null rather than the default path, so the configuration keeps meaning
                // "default". If the folder is already null, the setter finds no change and raises
                // nothing.
                DestFolder = null;
            });
            GoToProgSetRecordCommand = new RelayCommand(delegate
            {
                ManageDeviceViewModelContainer.Instance.ShowProgramSettingsRecord();
            });
        }
    }
}
