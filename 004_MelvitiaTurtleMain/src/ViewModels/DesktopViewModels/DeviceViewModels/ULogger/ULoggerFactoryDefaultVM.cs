/*
 * Adapts the factory default run to ULogger devices. It reads only the configuration backup memory
 * section and accepts a decode that fails solely with three tolerated unknown-value errors. It
 * then repacks the response bytes into the buffer that the base class encodes into. The write
 * request sends that buffer back, asks to delete measured data and sets the device clock. Records
 * are downloaded with the ULogger download process, and the backup file entries come from the
 * ULogger view model.
 */
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols;
using Melvitia.MSXUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SharedPnls;
using System;
using System.Linq;
using static Melvitia.Configuration.Builder.ULogger.ConfigurationBuilderULogger;
using FactoryDefaultVM = Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SharedPnls.FactoryDefaultVM;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger
{
    class ULoggerFactoryDefaultVM : FactoryDefaultVM
    {
        /// <summary>
        /// The constructor accepts only ULoggerViewModel, so this cast returns the same object the
        /// base holds.
        /// </summary>
        public ULoggerViewModel ULoggerVM { get { return deviceVM as ULoggerViewModel; } }

        public ULoggerFactoryDefaultVM(ULoggerViewModel aDeviceVM) : base(aDeviceVM) { }

        #region Overrady
        protected override Process GetReadConfigurationWithFactDefProcess()
        {
            // Requests only the ConfigurationBackup section, unlike
            // GetReadNewConfigurationProcess, which passes no request data.
            return new ReadConfigurationProcess(ULoggerVM,
                                new ULoggerReadConfRequestData() { SectionsMask = ULoggerProtocol.MemSectionsEnum.ConfigurationBackup });
        }

        protected override bool IsDecodeConfSuccessfully(byte[] configurationData, out Configuration.Types.Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            configuration = new ConfigurationULogger();

            ConfigurationULogger oldConfiguration = new ConfigurationULogger();

            ConfigurationBuilderULogger builder = new ConfigurationBuilderULogger(new LogMessageEventHandler(deviceVM.LogErrorEventHandler), ConfId_WhoEncodedEnum.Configurator);

            // Decoding uses the firmware from DeviceInfoData, so device info has to be loaded
            // before the run reaches this point.
            bool isDecodeSuccessfully = builder.Decode(configurationData, 0, configuration, ULoggerVM.DeviceInfoData.Firmware,
                                                        out errorSummary);
            if (!isDecodeSuccessfully)
            {
                // A failed decode still counts as success when each listed error is one of the
                // three unknown-value kinds; a summary of any other type keeps the failure.
                if (errorSummary is ConfigurationBuilderULoggerError &&
                                (errorSummary as ConfigurationBuilderULoggerError).Errors.Count(
                                e => e != ConfigurationBuilderULoggerErrorEnum.UnknowBatteryType &&
                                        e != ConfigurationBuilderULoggerErrorEnum.UnknownCalcFcmCrit &&
                                        e != ConfigurationBuilderULoggerErrorEnum.unknown_type_of_analog_input) == 0)
                {
                    return true;
                }
            }

            return isDecodeSuccessfully;
        }

        internal override void CopyFactoryDefConf(ProcessCompletedEventArgs e)
        {
            var ResponseData = e.ResponseData as ULoggerReadConfResponseData;

            // The buffer holds 256 * 256 + 512 = 66048 bytes. The copies fill bytes 0 to 511 from
            // response offsets 0 to 511, and bytes 512 to 3583 from response offsets 4608 to 7679,
            // leaving the rest zero. The response therefore needs at least 7680 bytes.
            configurationDataForFactDef = new byte[256 * 256 + 512];

            Array.Copy(ResponseData.ConfData, 0, configurationDataForFactDef, 0,
                                512);
            Array.Copy(ResponseData.ConfData, 4608, configurationDataForFactDef,
                                512, 3072);
        }

        internal override bool EncodeConf(Configuration.Types.Configuration newConfiguration, byte[] configurationDataForFactDef)
        {
            ConfigurationBuilderError errorSummary;

            ConfigurationBuilderULogger builder =
                new ConfigurationBuilderULogger(new LogMessageEventHandler(deviceVM.LogErrorEventHandler),
                                                            ConfId_WhoEncodedEnum.Configurator);

            // Encodes at offset 0 and returns the builder's success flag; the error summary is not
            // used.
            return builder.Encode(newConfiguration, ref configurationDataForFactDef, 0, out errorSummary);
        }

        internal override Process GetDownloadRecordsProcces()
        {
            return new DownloadRecordsProcces(ULoggerVM);
        }

        internal override MSXEntries GetMSXEntries(ProcessCompletedEventArgs e, string fullFileNameBackup)
        {
            ULoggerReadConfResponseData tmp = e.ResponseData as ULoggerReadConfResponseData;
            // The backup entries are built from the same read response that was decoded.
            return ULoggerVM.GetMSXEntries(fullFileNameBackup, tmp);
        }

        internal override Process GetReadNewConfigurationProcess()
        {
            return new ReadConfigurationProcess(ULoggerVM);
        }

        internal override CommService.Common.OpRequestData GetWriteConfData(Process writeConfProcessForFactDef)
        {
            // Links the write to the running operation through its ticket and sends the repacked
            // buffer with the section mask value 248. It also asks to delete measured data and
            // sets both clock fields to the current local time.
            return new ULoggerWriteConfRequestData()
            {
                AncestorTicket = writeConfProcessForFactDef.ActualOperation.Ticket,
                ConfData = configurationDataForFactDef,
                SectionsMask = (ULoggerProtocol.MemSectionsEnum)(248),
                ReadMeasuredDataRequested = false,
                DeleteMeasuredDataRequested = true,
                WriteToRTCRequested = true,
                WriteToRtcData = new ULoggerWriteToRtcRequestData()
                { DtDevice = DateTime.Now, DtCommService = DateTime.Now }
            };
        }

        internal override Process GetWriteConfigurationProcess()
        {
            // Uses the configuration number from the device's ULogger info.
            return new WriteConfigurationProcess(ULoggerVM, ULoggerVM.DeviceInfoULogger.ConfNumber);
        }

        /// <summary>
        /// Leaves the configuration as it is apart from the serial number and kind that the base
        /// sets.
        /// </summary>
        internal override void SetSomeSpecParam()
        {
        }
        #endregion
    }
}
