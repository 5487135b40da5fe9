/*
 * Builds and drives the per-channel adjustment list for an SgxSensor device from its
 * configuration, and moves adjustment data between the device and that configuration. The
 * constructor builds the channel list at once when the device configuration is known, and
 * otherwise defers it. Each channel is given two callbacks. The read callback starts a
 * configuration read process; on completion, the data is decoded, replaces the configuration and
 * is pushed into the matching device channels. The write callback encodes the whole configuration
 * into confDataTemp and starts a write process. Channel writes edit ChannelSgxSensor objects held
 * in configuration.Channels, so encoding the configuration carries them to the device.
 */
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.SgxSensor;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.SgxSensorService
{
    /// <summary>
    /// Device-level adjustment view model whose channel list holds SgxSensorChannelAdjustmentVM
    /// items.
    /// </summary>
    class SgxSensorAdjustmentVM : DeviceAdjustmentVM<SgxSensorChannelAdjustmentVM>
    {
        private SgxSensorViewModel sgxSensorViewModel;
        private ConfigurationSgxSensor configuration;

        /// <summary>
        /// False until the device's SgxSensor configuration is known; SgxSensorMainServiceVM uses
        /// this as the CanExecute of its channel adjustment command.
        /// </summary>
        public bool CanProbeAdjustment { get { return sgxSensorViewModel.DeviceInfoSgxSensor != null; } }

        public SgxSensorAdjustmentVM(SgxSensorViewModel sgxSensorViewModel)
        {
            isInit = false;
            this.sgxSensorViewModel = sgxSensorViewModel;
            // Kept as a separate reference so that a successful configuration read can replace it
            // without touching the device view model's copy.
            configuration = sgxSensorViewModel.DeviceInfoSgxSensor;
            // Without a configuration the channel list cannot be built yet, so building waits for
            // the next reconnect (once), which runs init on the UI thread because it creates WPF
            // content.
            if (configuration != null)
            {
                init();
            }
            else
            {
                // Declared as null first so that the lambda can refer to itself when it
                // unsubscribes.
                EventHandler onReconnect = null;
                onReconnect = (sender, e) =>
                {
                    // Unsubscribing before anything else makes the handler run for one reconnect
                    // only.
                    this.sgxSensorViewModel.ReconnectEvent -= onReconnect;
                    configuration = this.sgxSensorViewModel.DeviceInfoSgxSensor;
                    Application.Current.Dispatcher.Invoke(new Action(()=>
                    {
                        init();
                    }));                    
                };
                this.sgxSensorViewModel.ReconnectEvent += onReconnect;
            }
        }

        private void init()
        {
            // Runs on the first call, and again whenever a configuration is present; each run
            // replaces Channels with a new collection and reselects the first channel.
            if (!isInit || configuration != null)
            {
                // Holds the first channel that needs probe adjustment, and is passed to every
                // later channel as its sync source. For example, with a TC probe channel followed
                // by an RD probe channel, the first gets null and the second gets the first.
                SgxSensorChannelAdjustmentVM firstPt100SgxSensorChannelAdjustmentVM = null;
                Channels = new ObservableCollection<SgxSensorChannelAdjustmentVM>();               
                bool isFirstDeviceChannel = true;
                foreach (ChannelSgxSensor channelSgxSensorVM in configuration.Channels)
                {
                    // The sync reference is read before it is updated below, so a channel is never
                    // passed itself.
                    SgxSensorChannelAdjustmentVM sgxSensorchannelAdjustmentVM = new SgxSensorChannelAdjustmentVM(sgxSensorViewModel, channelSgxSensorVM, firstPt100SgxSensorChannelAdjustmentVM);
                    sgxSensorchannelAdjustmentVM.ReadAdjustmentDataAction = ReadAdjustmentDataFromConf;
                    sgxSensorchannelAdjustmentVM.WriteAdjustmentDataAction = WriteAdjustmentDataToConf;
                    Channels.Add(sgxSensorchannelAdjustmentVM);
                    if (isFirstDeviceChannel)
                    {
                        // The first channel in configuration order is selected, whatever its type.
                        SelectedChannel = sgxSensorchannelAdjustmentVM;
                        isFirstDeviceChannel = false;
                    }

                    if (sgxSensorchannelAdjustmentVM.IsTRHSondToAdjustment && firstPt100SgxSensorChannelAdjustmentVM == null)
                        firstPt100SgxSensorChannelAdjustmentVM = sgxSensorchannelAdjustmentVM;
                }
                // pokud existuje alesponn jeden channel type k nastavni tak nacitam data
                if (Channels.FirstOrDefault(ch => ch.IsDeviceChannelToAdjustment) != null)
                    ReadAdjustmentDataFromConf();
                // The initial configuration read, started just above only when at least one
                // channel is device-adjustable, reports back through ReadConf_CompletedEvent.
                isInit = true;
            }
        }

        private void WriteAdjustmentDataToConf()
        {
            // Completion and stop are handled by writeConfProcess_CompletedEvent and
            // writeConfProcess_StoppedEvent, which this class subscribes but does not define.
            WriteConfigurationProcess writeConfigurationProcess = new WriteConfigurationProcess(sgxSensorViewModel);
            writeConfigurationProcess.SetWriteConfData(GetWriteConfData());
            writeConfigurationProcess.CompletedEvent += writeConfProcess_CompletedEvent;
            writeConfigurationProcess.StoppedEvent += writeConfProcess_StoppedEvent;
            writeConfigurationProcess.Start();
        }

        private CommService.Common.OpRequestData GetWriteConfData()
        {
            Configuration.Builder.ConfigurationBuilderError error;
            Configuration.Builder.SgxSensor.ConfigurationBuilderSgxSensor configurationBuilderSgxSensor = new Configuration.Builder.SgxSensor.ConfigurationBuilderSgxSensor(sgxSensorViewModel.LogErrorEventHandler);
            // confDataTemp is passed by ref as the encode target. After a read it holds the last
            // buffer received from the device.
            configurationBuilderSgxSensor.Encode(configuration, ref confDataTemp, 0, out error);
            CommService.Common.OperationThreads.SgxSensor.SgxSensorWriteConfRequestData writeConfRequestData = new CommService.Common.OperationThreads.SgxSensor.SgxSensorWriteConfRequestData();
            writeConfRequestData.StartCommSNCheckSkipRequested = true;
            writeConfRequestData.ConfData = confDataTemp;
            return writeConfRequestData;
        }

        protected override void ReadAdjustmentDataFromConf()
        {
            // The waiting state and disabled buttons are cleared in ReadConf_CompletedEvent.
            StartWaiting(StrLocal.FixMainConfigGettingData);
            SetButton(false);
            ReadConfigurationProcess readConfigurationProcess = new ReadConfigurationProcess(sgxSensorViewModel);
            readConfigurationProcess.StoppedEvent += ReadConf_StoppedEvent;
            readConfigurationProcess.CompletedEvent += ReadConf_CompletedEvent;
            readConfigurationProcess.Start();
        }

        /// <summary>
        /// When decoding succeeds, a new configuration object replaces the old one, and later writes
        /// encode this freshly decoded copy.
        /// </summary>
        private void ReadConf_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            ConfigurationSgxSensor newConfiguration = new ConfigurationSgxSensor();
            // The raw buffer is also kept in confDataTemp, which the encoder later writes into.
            confDataTemp = (e.ResponseData as CommService.Common.IReadConfResponseData).ConfData;
            Configuration.Builder.ConfigurationBuilderError error;
            Configuration.Builder.SgxSensor.ConfigurationBuilderSgxSensor configurationBuilderSgxSensor = new Configuration.Builder.SgxSensor.ConfigurationBuilderSgxSensor(sgxSensorViewModel.LogErrorEventHandler);
            // Decoding depends on the firmware reported in DeviceInfoData.
            bool isDecodeSuccess = configurationBuilderSgxSensor.Decode(confDataTemp, 0, newConfiguration, sgxSensorViewModel.DeviceInfoData.Firmware, out error);
            if (isDecodeSuccess)
            {
                configuration = newConfiguration;
                // Only device-adjustable channels get the new data. Probe channels, and channels
                // whose Number has no match in the decoded configuration, keep their old
                // ChannelSgxSensor.
                foreach (SgxSensorChannelAdjustmentVM channel in channels)
                {
                    if (channel.IsDeviceChannelToAdjustment)
                    {
                        ChannelSgxSensor channelTemp = configuration.Channels.FirstOrDefault((c) => c.Number == channel.ChannelData.Number);
                        if (channelTemp != null)
                            channel.SetNewChannelData(channelTemp);
                    }
                }
            }
            else
            {
                // On failure the previous configuration stays in use and the builder error is
                // shown in a blocking dialog.
                BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok, StrLocal.FixServiceDlgProcessFailed, string.Format("{0}\n{1}.", StrLocal.FixMainDecodeErrors, error.ToString()));
            }
            // Buttons are enabled again and waiting stops after both success and failure.
            SetButton(true);
            StopWaiting();
        }
    }
}
