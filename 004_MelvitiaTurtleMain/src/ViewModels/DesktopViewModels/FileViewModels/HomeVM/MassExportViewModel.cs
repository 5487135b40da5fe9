using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Functions;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.HomeVM
{
    /// <summary>
    /// Batch export to the database (the files' root's tab): the records files (.msx, .mss, .msb)
    /// of a folder and its subfolders, one after another in the background, each as a file's
    /// export does it.
    /// </summary>
    public class MassExportViewModel : ViewModelBase, ICheckExportingData
    {
        #region Variables

        private bool sendingData;
        private int sendingDataProgress;
        private string state;

        #endregion

        #region Properties

        /// <summary>The batch export's name.</summary>
        public string Title => StrLocal.BatchExportToDB;

        /// <summary>The folder whose files are exported (kept in the program settings).</summary>
        public string Folder
        {
            get { return ProgramSettingsContainer.ProgramSettings.FolderOpenMassExport; }
            set
            {
                ProgramSettingsContainer.ProgramSettings.FolderOpenMassExport = value;
                OnPropertyChanged(nameof(Folder));
            }
        }

        /// <summary>The export runs.</summary>
        public bool SendingData
        {
            get { return sendingData; }
            private set
            {
                sendingData = value;
                OnPropertyChanged(nameof(SendingData));
            }
        }

        /// <summary>How far the export has got over all its files, in percent.</summary>
        public int SendingDataProgress
        {
            get { return sendingDataProgress; }
            private set
            {
                sendingDataProgress = value;
                OnPropertyChanged(nameof(SendingDataProgress));
            }
        }

        /// <summary>The file exported (its number of all and name), then the files exported of all.</summary>
        public string State
        {
            get { return state; }
            private set
            {
                state = value;
                OnPropertyChanged(nameof(State));
            }
        }

        /// <summary>Chooses the folder.</summary>
        public ICommand BrowseCommand { get; private set; }

        /// <summary>Exports the folder's files; a database not set leads to its settings.</summary>
        public ICommand ExportCommand { get; private set; }

        #endregion

        #region Constructors

        public MassExportViewModel()
        {
            BrowseCommand = new RelayCommand(o => Browse());
            ExportCommand = new RelayCommand(o =>
            {
                if (!SendingData && ExportToDB.IsDatabaseSet(ManageDeviceViewModelContainer.Instance.Files.SelectedTab))
                    Export();
            });
        }

        #endregion

        #region Methods

        private void Browse()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = Folder ?? string.Empty })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    Folder = dialog.SelectedPath;
            }
        }

        private void Export()
        {
            string[] extensions = { ".msx", ".mss", ".msb" };
            string[] files = Directory.Exists(Folder)
                ? Directory.GetFiles(Folder, "*", SearchOption.AllDirectories).Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).ToArray()
                : new string[0];
            ProgramSettingsModel settings = ProgramSettingsContainer.ProgramSettings;
            SendingData = true;
            SendingDataProgress = 0;
            Task.Run(() =>
            {
                int exported = 0;
                for (int i = 0; i < files.Length; i++)
                {
                    string name = Path.GetFileName(files[i]);
                    State = string.Format("{0}/{1} {2}", i + 1, files.Length, name);
                    try
                    {
                        MSXStorage.LoadFromFile(files[i], out MSXEntries entries);
                        if (ExportToDB.ExportToDBFunc(settings, name, s => { }, p => SendingDataProgress = (i * 100 + p) / files.Length, entries))
                            exported++;
                    }
                    catch (Exception exc)
                    {
                        FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingErrorSendDataLoadFromFileToDB + new ExcExplorer(exc).FullDebug);
                    }
                }
                State = string.Format("{0}/{1}", exported, files.Length);
            }).ContinueWith(t => SendingData = false);
        }

        #endregion
    }
}
