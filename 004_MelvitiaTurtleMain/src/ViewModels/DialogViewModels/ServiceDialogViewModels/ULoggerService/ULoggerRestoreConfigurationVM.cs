/*
 * Supplies the uLogger-specific steps of a configuration restore, which the base
 * RestoreConfigurationViewModel sequences. It builds the processes that read the configuration,
 * download records and write the configuration. It also decodes an image to check that it is valid
 * and to get its serial number, and it repacks the read data into a write buffer. The write
 * request depends on the base's diffSN flag and on the user's answer. The concrete subclass at the
 * end fixes the restore type to eeprom.
 */
using System;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.ULogger;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.ServiceUtils;
using Melvitia.Types;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.ULoggerService {
    /// <summary>
    /// Базовая вьюмодель восстановления конфигурации uLogger.
    /// </summary>
    public abstract class ULoggerRestoreConfigurationVM : RestoreConfigurationViewModel {

        #region Поля
        /// <summary>
        /// Данные прочитанной конфигурации.
        /// </summary>
        protected ULoggerReadConfResponseData readData;
        #endregion Поля

        #region Свойства
        /// <summary>
        /// Родительская вьюмодель uLogger.
        /// </summary>
        private ULoggerViewModel ULoggerViewModel {
            get {
                // Because of `as`, this is null when DeviceViewModel is not a ULoggerViewModel,
                // and every process factory below relies on it.
                return DeviceViewModel as ULoggerViewModel;
            }
        }
        #endregion Свойства


        #region Конструкторы
        public ULoggerRestoreConfigurationVM(ULoggerViewModel uLoggerViewModel) :
            base(uLoggerViewModel) {
        }

        #endregion Конструкторы

        #region Методы
        protected override bool DecodeConfigurationForCheckValidAndSN(byte[] confData, FirmwareMelvitiaType fw, out ConfigurationBuilderError errorSummary, out int newSerialNumber) {
            ConfigurationULogger conf = new ConfigurationULogger();
            // The builder is tagged FactoryDefaults as the encoder identity and reports errors
            // through the device view model's log handler.
            var builder = new ConfigurationBuilderULogger(DeviceViewModel.LogErrorEventHandler, ConfigurationBuilderULogger.ConfId_WhoEncodedEnum.FactoryDefaults);
            bool validEprom = builder.Decode(confData, 0, conf, fw, out errorSummary);
            // The serial number is read only from an image that decodes successfully; otherwise it
            // is 0, so callers must check the return value first.
            newSerialNumber = validEprom ? conf.SerialNumber.ToBCDInt() : 0;
            return validEprom;
        }

        protected override Process GetReadConfigurationProcess() {
            // Reads the Sect256 memory section together with device info, which the restore needs
            // for the serial-number comparison.
            return new ReadConfigurationProcess(ULoggerViewModel,
                new ULoggerReadConfRequestData() {
                    SectionsMask = ULoggerProtocol.MemSectionsEnum.Sect256,
                    ReadDeviceInfoData = true,
                });
        }

        protected override byte[] GetConfDataFromFactoryBackup(OpResponseData responseData) {
            // The response must be a ULoggerReadConfResponseData whose ConfData holds at least
            // 8704 bytes; otherwise the cast yields null or Array.Copy throws.
            var respData = responseData as ULoggerReadConfResponseData;
            // The buffer starts zeroed, and only its first 3584 bytes are filled below.
            byte[] confData = new byte[66048];
            Array.Copy(respData.ConfData, 8192, confData, 0, 256 + 256); // почтовые адреса и SMTP
            // Places the 3072-byte block read from offset 4608 right after the first 512 bytes, so
            // the two blocks lie back to back.
            Array.Copy(respData.ConfData, 4608, confData, 512, 3072);
            return confData;
        }

        /// <summary>
        /// Возвращает процесс скачивания записи.
        /// </summary>
        /// <returns>
        /// Процесс скачивания записи.
        /// </returns>
        protected override Process GetDownloadRecordsProcces() {
            return new DownloadRecordsProcces(ULoggerViewModel);
        }

        /// <summary>
        /// Возвращает процесс записи конфигурации.
        /// </summary>
        /// <returns>
        /// Процесс записи конфигурации.
        /// </returns>
        protected override Process GetWriteConfigurationProcess() {
            // The service's write: the device's serial number is not checked.
            return new WriteConfigurationProcess(ULoggerViewModel, ULoggerViewModel.DeviceInfoULogger.ConfNumber, true);
        }

        /// <summary>
        /// Данные для записи конфигурации.
        /// </summary>
        /// <param name="writeConfProcessForFactDef">процесс записи конфигурации для заводских дефолтов</param>
        /// <returns>данные для записи конфигурации.</returns>
        protected override OpRequestData GetWriteConfData(Process writeConfProcessForFactDef) {
            ULoggerProtocol.MemSectionsEnum maskWriteSections = ULoggerProtocol.MemSectionsEnum.All_BelowRecord;
            // The calibration question is asked only when the serial numbers match, because of
            // short-circuit evaluation; answering Yes switches to the mask that keeps saved
            // records.
            if (!diffSN && BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, StrLocal.CalibrationValuesTitle, StrLocal.CalibrationValuesDesc) == DialogResultEnum.Yes) {
                maskWriteSections = ULoggerProtocol.MemSectionsEnum.All_Below_SavedRecord;
            }

            // The write is chained to the factory-defaults write through its operation ticket and
            // skips the serial-number check at start. It writes the base's configurationData,
            // deletes the measured data instead of reading it, and leaves the RTC untouched.
            ULoggerWriteConfRequestData requestData = new ULoggerWriteConfRequestData {
                StartCommSNCheckSkipRequested = true,
                AncestorTicket = writeConfProcessForFactDef.ActualOperation.Ticket,
                ConfData = configurationData,
                SectionsMask = maskWriteSections,
                ReadMeasuredDataRequested = false,
                DeleteMeasuredDataRequested = true,
                WriteToRTCRequested = false
            };

            return requestData;
        }
        #endregion Методы
    }

    /// <summary>
    /// The concrete restore that reports the eeprom restore type, so that the base runs the uLogger
    /// steps above for an EEPROM restore.
    /// </summary>
    internal class ULoggerRestoreFactoryConfigurationViewModel : ULoggerRestoreConfigurationVM {
        public ULoggerRestoreFactoryConfigurationViewModel(ULoggerViewModel uLoggerViewModel) : base(uLoggerViewModel) {
        }

        protected override RestoreConfigurationTypeEnum GetRestroreType() {
            return RestoreConfigurationTypeEnum.eeprom;
        }
    }
}
