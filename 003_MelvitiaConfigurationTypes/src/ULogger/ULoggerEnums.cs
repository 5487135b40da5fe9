namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// What a measuring channel of the logger measures and on which input.
    /// </summary>
    public enum ChannelTypeEnum
    {
        internalMSPTemperature,
        batteryVoltage,
        digiInternalADT7310,
        digiInternalADT7320,
        trhDigiTInternal,
        trhDigiRHInternal,
        trhDigiTExternal,
        trhDigiRHExternal,
        resistADC1KL,
        resistADC1KH,
        resistADC2KInput1,
        resistADC2KInput2,
        resistADC4KInput1,
        resistADC4KInput2,
        resistADC4KInput3,
        resistADC4KInput4,
        voltage10VInput1,
        voltage10VInput2,
        voltage10VInput3,
        voltage10VInput4,
        current420mAInput1,
        current420mAInput2,
        current420mAInput3,
        current420mAInput4,
        dewPointInput1,
        dewPointInput2,
        dewPointInput3,
        dewPointInput4,
        atmosphericPressure,
        co2,
        co2Percent
    }

    /// <summary>
    /// How a display line shows its channel, held in one byte.
    /// </summary>
    public enum ScreenLineMode : byte
    {
        ScreenLineMode_NONE
    }

    /// <summary>
    /// When the display is active, held in one byte.
    /// </summary>
    public enum LCDActivityEnum : byte
    {
    }

    /// <summary>
    /// Display brightness, held in one byte.
    /// </summary>
    public enum LCDIntensityEnum : byte
    {
    }

    /// <summary>
    /// Which name of the device its SMS messages carry, held in one byte.
    /// </summary>
    public enum SMSAliasModeEnum : byte
    {
        SMSAliasModeEnum_MELVITIA_ID
    }

    /// <summary>
    /// What supplies the logger, held in one byte.
    /// </summary>
    public enum ULoggerBatteryTypeEnum : byte
    {
        lithium,
        alkaline,
        externalSupply
    }
}
