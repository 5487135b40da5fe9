/*
 * Base for a device-level adjustment dialog that owns a collection of per-channel AdjustmentVM
 * objects of the type parameter. Its helpers enable or disable read and write on every channel at
 * once and show or hide waiting panels on channels that have a device-channel view model. It also
 * provides handlers for configuration processes. A completed write waits, then rereads through the
 * subclass. A failed read or write re-enables the buttons, hides the waiting panels and shows a
 * blocking dialog with the exception's user message.
 */
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels
{
    public abstract class DeviceAdjustmentVM<ChannelAdjustmentVMT> : WaintingViewModel where ChannelAdjustmentVMT : AdjustmentVM
    {
        #region Events
        internal event EventHandler<BoolChangeEventArgs> ChangeCanButtonsEvent;
        protected void ChangeCanButtonsEventInvoke(object sender, BoolChangeEventArgs e)
        {
            ChangeCanButtonsEvent?.Invoke(sender, e);
        }
        #endregion Events

        #region Properties
        protected bool isInit = false;
        protected byte[] confDataTemp;

        #region Channels
        /// <summary>
        /// SetButton, StartWaiting and StopWaiting iterate this collection, so it must be assigned
        /// before any of them or the failure handlers run.
        /// </summary>
        protected ObservableCollection<ChannelAdjustmentVMT> channels;
        public ObservableCollection<ChannelAdjustmentVMT> Channels
        {
            get { return channels; }
            set
            {
                channels = value;
                OnPropertyChanged("Channels");
            }
        }

        protected ChannelAdjustmentVMT selectedChannel;
        public ChannelAdjustmentVMT SelectedChannel
        {
            get { return selectedChannel; }
            set
            {
                selectedChannel = value;
                OnPropertyChanged("SelectedChannel");
            }
        }
        #endregion Channels
        #endregion Properties

        #region Methods
        protected abstract void ReadAdjustmentDataFromConf();

        #region EventHandlers
        /// <summary>
        /// process faild ,unknown exception
        /// </summary>
        protected void writeConfProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            // The buttons are re-enabled and the waiting panels hidden before the blocking dialog
            // opens, so the channels are usable once it closes. The dialog text appends the
            // exception's user message on a new line.
            SetButton(true);
            StopWaiting();
            BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok, StrLocal.FixServiceDlgProcessFailed, StrLocal.SavingAdjustDataFailed + "\r\n" + new Exceptions.ExcExplorer(e.Error).UserMessage);
        }
        protected void writeConfProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // Blocks the thread raising the completion for 1.5 seconds before the subclass rereads
            // the adjustment data.
            Thread.Sleep(1500);
            ReadAdjustmentDataFromConf();
        }

        protected void ReadConf_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            // Same recovery as a failed write, but the dialog shows only the exception's user
            // message.
            SetButton(true);
            StopWaiting();
            BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok, StrLocal.FixServiceDlgProcessFailed, new Exceptions.ExcExplorer(e.Error).UserMessage);
        }
        protected void SetButton(bool isEnabled)
        {
            // Listeners are told first, then each channel's CanRead and CanWrite are set to the
            // same value.
            ChangeCanButtonsEventInvoke(this, new BoolChangeEventArgs(isEnabled));
            foreach (AdjustmentVM adj in channels)
            {
                adj.CanRead = isEnabled;
                adj.CanWrite = isEnabled;
            }
        }

        protected void StartWaiting(string text)
        {
            foreach (AdjustmentVM adj in channels)
            {
                // Only channels that report device-channel adjustment are touched, because only
                // those are expected to carry a DeviceChannelAdjustmentVM to show the panel on.
                if (adj.IsDeviceChannelToAdjustment)
                {
                    adj.DeviceChannelAdjustmentVM.SetWaiting(text);
                }
            }
        }

        protected void StopWaiting()
        {
            foreach (AdjustmentVM adj in channels)
            {
                if (adj.IsDeviceChannelToAdjustment)
                {
                    adj.DeviceChannelAdjustmentVM.StopWaiting();
                }
            }
        }
        #endregion EventHandlers
        #endregion Methods
    }
}
