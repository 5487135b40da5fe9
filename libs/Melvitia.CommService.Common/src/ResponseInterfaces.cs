namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Response that carries a configuration read from a device.
    /// </summary>
    public interface IReadConfResponseData
    {
        /// <summary>
        /// The configuration memory as read.
        /// </summary>
        byte[] ConfData { get; }
    }

    /// <summary>
    /// Response that carries the EEPROM of a digital probe (DigiSond).
    /// </summary>
    public interface IEEPROMDigiSondResponseData
    {
        /// <summary>
        /// The probe's EEPROM data.
        /// </summary>
        byte[] EEPROMDigiSondData { get; }
    }

    /// <summary>
    /// Response that carries the records downloaded from a device.
    /// </summary>
    public interface IRecordsResponseData
    {
    }

    /// <summary>
    /// Response that carries the values a device measures now.
    /// </summary>
    public interface IReadCurrentMeasuredResponseData
    {
    }
}
