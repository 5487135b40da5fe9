/*
 * Keeps an observable list of DeviceConfVM that mirrors Conf.DeviceConfs. The list is built once
 * in the constructor, and each addition is made to both lists. The add command collects the known
 * devices that are not yet configured (matched by connection identity) and shows them in the
 * shared blocking dialog with OK and Cancel. It then creates a configuration for each device the
 * user ticked. Every change to the observable list refreshes NoDeviceInfoAvailable.
 */
using Melvitia.AutodownloaderConf;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{
    public class AutodownloaderDeviceConfsVM : AutodownloaderItemViewModel
    {
        private AutodownloaderConfViewModel parentVM;

        public AutodownloaderDeviceConfsVM(AutodownloaderConfiguration conf, AutodownloaderConfViewModel parentVM)
            : base(conf)
        {
            this.parentVM = parentVM;
            DeviceConfVMs = new ObservableCollection<DeviceConfVM>();
            foreach (Melvitia.AutodownloaderConf.DeviceConf deviceConf in base.Conf.DeviceConfs)
            {
                DeviceConfVMs.Add(new DeviceConfVM(deviceConf, this));
            }
            // Subscribed after the initial fill, so the constructor's own adds raise nothing.
            // NoDeviceInfoAvailable is computed on each read, so it is still correct.
            DeviceConfVMs.CollectionChanged += new NotifyCollectionChangedEventHandler(DeviceListChanged);
            InitializeCommands();
        }

        public AutodownloaderConfViewModel ParentVM
        {
            get
            {
                return parentVM;
            }
        }

        public ObservableCollection<DeviceConfVM> DeviceConfVMs { get; private set; }

        public ICommand AddDeviceCommand { get; private set; }

        public bool NoDeviceInfoAvailable
        {
            get
            {
                return DeviceConfVMs.Count == 0;
            }
        }

        /// <summary>
        /// Rebuilt as a new collection each time the dialog opens. The auto-property raises no
        /// notification of its own.
        /// </summary>
        public ObservableCollection<AutodownloadDeviceSelectionWrapper> DevicesForSelection { get; set; }

        private void AddDeviceToListSettings()
        {
            DevicesForSelection = new ObservableCollection<AutodownloadDeviceSelectionWrapper>();
            AutodownloadDeviceSelectionWrapper autodownloadDeviceSelectionWrapper = null;
            foreach (DeviceViewModel device in ManageDeviceViewModelContainer.Instance.Devices.GetDevices())
            {
                DeviceViewModel dvm = device;
                // A device is offered only if no existing configuration has an equal connection
                // identity under EqualsConn. For example, with three connected devices and one
                // already configured, two are offered.
                if (DeviceConfVMs.FirstOrDefault((DeviceConfVM o) => dvm.CommunicationIdent.ConnIdent.EqualsConn(o.DeviceConf.DevIdent.ConnIdent)) == null)
                {
                    autodownloadDeviceSelectionWrapper = new AutodownloadDeviceSelectionWrapper(dvm);
                    DevicesForSelection.Add(autodownloadDeviceSelectionWrapper);
                }
            }
            BlockingDialogViewModel blockingDialogViewModel = BlockingDialogViewModelContainer.Instance;
            // The dialog content binds to this instance, so it sees the DevicesForSelection list
            // just built.
            blockingDialogViewModel.MessageContent = new Dialog.AutodownloaderAddDeviceDlg
            {
                DataContext = this
            };
            try
            {
                // Only OK applies the ticks. Cancel discards them all.
                if (blockingDialogViewModel.Show(DialogModeEnum.OkCancel, StrLocal.AutodownloadDevicesSelectionTitle, "") == DialogResultEnum.Ok)
                {
                    foreach (AutodownloadDeviceSelectionWrapper item in DevicesForSelection)
                    {
                        if (item.IsSelected)
                        {
                            // Each new DeviceConf is added both to the view-model list and to
                            // Conf.DeviceConfs, which keeps the two parallel.
                            // DeviceConfVM.RemoveMe removes from both.
                            Melvitia.AutodownloaderConf.DeviceConf deviceConf = new Melvitia.AutodownloaderConf.DeviceConf(item.DevVM.CommunicationIdent);
                            DeviceConfVM item2 = new DeviceConfVM(deviceConf, this);
                            DeviceConfVMs.Add(item2);
                            base.Conf.DeviceConfs.Add(deviceConf);
                        }
                    }
                }
            }
            finally
            {
                // The finally block clears the shared dialog's content even if Show throws, so
                // this view is not left attached to it.
                blockingDialogViewModel.MessageContent = null;
            }
        }

        private void DeviceListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("NoDeviceInfoAvailable");
        }

        private void InitializeCommands()
        {
            AddDeviceCommand = new RelayCommand(delegate
            {
                AddDeviceToListSettings();
            });
        }
    }
}
