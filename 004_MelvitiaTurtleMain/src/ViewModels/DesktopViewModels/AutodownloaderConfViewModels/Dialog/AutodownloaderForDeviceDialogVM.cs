/*
 * Show opens a device's autodownload dialog. It takes the autodownloader configurator's edit mode,
 * loads the configuration, finds or adds the device's entry and places the dialog on the device's
 * selected tab. The edit mode stays held while the dialog is open. It is released when the user
 * declines a replacement, on Cancel, and after the background apply finishes and RemoveWaitingPnl
 * runs. OK asks before restarting the service; on yes it shows the device's waiting panel and
 * hands itself to ApplyConf, which saves, restarts and then calls back.
 */
using System.Linq;
using Melvitia.AutodownloaderConf;
using Melvitia.Turtle.Main.Autodownloader;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels.Dialogs;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews;
using Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews.Dialog;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels.Dialog
{
    /// <summary>
    /// A device's autodownload over its tab (AutodownloaderForDeviceDialogView): adds the device to
    /// the autodownloader's configuration or edits its settings there. It holds the
    /// configuration's edit mode while open; OK saves the configuration and restarts the service,
    /// Cancel drops the edit.
    /// </summary>
    public class AutodownloaderForDeviceDialogVM : DesktopDialogViewModel, IAutodownloadConfAndWaitingPanel
    {
        #region Variables
        /// <summary>
        /// Needed after the dialog opens, for the waiting panel and its removal.
        /// </summary>
        private DeviceViewModel device;
        #endregion

        #region Properties
        public AutodownloaderConfiguration Conf { get; private set; }

        /// <summary>The device's settings in the configuration.</summary>
        public DeviceConfVM DeviceConfVM { get; private set; }

        public bool IsProgramHomeAdwnl
        {
            // False here, where the home tab's view model returns true; it tells the shared views
            // which host they are in.
            get { return false; }
        }
        #endregion

        #region Constructors
        private AutodownloaderForDeviceDialogVM(DeviceViewModel device, AutodownloaderConfiguration conf, DeviceConf deviceConf, bool isNew)
            : base(DialogModeEnum.OkCancel, isNew ? StrLocal.FixAddThisDevicetoAutodownload : StrLocal.FixEditAutodownloadSettingsForThisDevice, StrLocal.AutodownloadDesc)
        {
            this.device = device;
            Conf = conf;
            // The entry's view model gets a fresh parent over the same configuration, with null
            // where the home tab passes itself.
            DeviceConfVM = new DeviceConfVM(deviceConf, new AutodownloaderDeviceConfsVM(conf, null));
            MessageContent = new AutodownloaderForDeviceDialogView { DataContext = this };
            OkButtonActionParam = o => Apply();
            CancelButtonActionParam = o => AutodownloaderConfigurator.Instance.EndEditMode();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the dialog over the device's tab, unless another holds the configuration's edit
        /// mode. A device of the configuration on the device's connection is edited when it is this
        /// device, replaced by it when the user agrees, else the device is not added.
        /// </summary>
        public static void Show(DeviceViewModel device)
        {
            AutodownloaderConfigurator configurator = AutodownloaderConfigurator.Instance;
            string who;
            // Without a selected tab there is nowhere to show the dialog, so nothing is started
            // and no edit mode is taken.
            if (device.SelectedTab == null)
                return;
            // When another holder has the edit mode, the user gets a warning naming it and nothing
            // is changed.
            if (!configurator.StartEditMode(device.ToString(), out who))
            {
                AutodownloaderConfViewModel.Notify(ActionLevelEnum.warning, StrLocal.FixCanNotContinueToAutodownloaderConf, string.Format(StrLocal.FmtAutodownloaderConfIsAlreadyOpenedHere_s1_, who));
                return;
            }
            // A failed load is only reported; the dialog still opens on whatever configuration the
            // configurator holds.
            if (!configurator.LoadWithRecover())
                AutodownloaderConfViewModel.Notify(ActionLevelEnum.warning, StrLocal.FixFailedToLoadAutodownloaderConf, null);
            AutodownloaderConfiguration conf = configurator.Conf;
            // Entries are matched by connection alone, and the first match wins.
            DeviceConf deviceConf = conf.DeviceConfs.FirstOrDefault(d => d.DevIdent.ConnIdent.EqualsConn(device.CommunicationIdent.ConnIdent));
            // Example: an entry on the same connection with another serial number triggers the
            // overwrite question. An entry with the same connection, type and serial number is
            // edited in place, with isNew false.
            if (deviceConf != null && (deviceConf.DevIdent.DevType != device.CommunicationIdent.DevType || deviceConf.DevIdent.SerialNumber != device.CommunicationIdent.SerialNumber))
            {
                BlockingDialogViewModel dialog = BlockingDialogViewModelContainer.Instance;
                dialog.MessageContent = new DialogMessageContentOverwriteDevice { DataContext = new DialogMessageContentOverwriteDeviceVM(deviceConf.DevIdent, device.CommunicationIdent) };
                if (dialog.Show(DialogModeEnum.YesNo, StrLocal.FixSameDevFndInAutodownloaderConf, StrLocal.FixDevWithSameConnExistsInAutodownloaderConf) != DialogResultEnum.Yes)
                {
                    AutodownloaderConfViewModel.Notify(ActionLevelEnum.information, StrLocal.FixSameDevFndInAutodownloaderConfDevWillNotBeAdded, null);
                    // Declining ends the edit mode here, since no dialog will be left open to
                    // release it.
                    configurator.EndEditMode();
                    return;
                }
                // The old entry is dropped and deviceConf cleared, so a new entry for this device
                // is created below.
                conf.DeviceConfs.Remove(deviceConf);
                deviceConf = null;
            }
            bool isNew = deviceConf == null;
            if (isNew)
            {
                deviceConf = new DeviceConf(device.CommunicationIdent);
                // The new entry sits in the configuration before the dialog opens, so the dialog
                // edits the entry that Save will write.
                conf.DeviceConfs.Add(deviceConf);
            }
            device.SelectedTab.Dialog = new AutodownloaderForDeviceDialogVM(device, conf, deviceConf, isNew);
        }

        private void Apply()
        {
            // Answering No keeps the edit mode and brings the dialog back by setting IsVisible.
            if (!AutodownloaderConfViewModel.AskRestart())
            {
                IsVisible = true;
                return;
            }
            // The waiting panel goes on the selected tab's desktop type while the background save
            // and restart run.
            device.SetWaitingPnl(device.SelectedTab.DesktopType, StrLocal.FixMainServiceWaiting);
            AutodownloaderConfViewModel.ApplyConf(this);
        }

        public void RemoveWaitingPnl()
        {
            // ApplyConf calls this from its background thread after the save and restart, whether
            // they failed or not. The edit mode is released before the panel is removed.
            AutodownloaderConfigurator.Instance.EndEditMode();
            device.RemoveWaitingPnl();
        }
        #endregion
    }
}
