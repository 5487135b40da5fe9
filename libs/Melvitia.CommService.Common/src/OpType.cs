/*
 * Lists the operations a caller names in ICommService.StartOp, which runs the chosen one on a
 * device under a ticket; an OpRequestData subclass carries the parameters of those that take any.
 */
namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Operations the communication service runs on a device.
    /// </summary>
    public enum OpType
    {
        /// <summary>
        /// No member has an explicit value, so Ping is 0 and each one after it is one higher.
        /// </summary>
        Ping,
        ChangeOfState,
        ReadConfiguration,
        WriteConfiguration,
        StartEditingConfiguration,
        DownloadRecords,
        ReadRecords,
        EraseDataMemory,
        ClearCounterAndMinMaxValues,
        ClearCounterMinMaxAndAlarmIndications,
        DeactivateAlarms,
        Display,
        LoraLogger_Display,
        EnterService,
        ServiceRead,
        ServiceWrite,
        ReadRaw,
        LoraSensor_EnterToServiceMode,
        LoraSensor_HardwareReset,
        LoraSensor_ReadRawData,
        Flashmonitor_ServiceRead,
        Flashmonitor_ServiceWrite,
        FlashMonitor_UpgradeFirmware,
        ULogger_SetSpecialRegister,
        /// <summary>
        /// The LoRa sensor answer gives the EEPROM page through DigiSondEeprom.Extract, padded with
        /// zeros to cover the calibration block.
        /// </summary>
        ReadEEPROMDigiSond,
        WriteEEPROMDigiSond,
        ReadMinMaxTimeMarks,
        SendTestEmails,
        SetSupplyRegistersToSleepMode
    }
}
