namespace Melvitia.Configuration.Types.SgxSensor
{
    /// <summary>
    /// What a sensor channel measures. TC and RD are the service names of the digital probe's
    /// temperature and humidity (the channels adjusted on the probe), so they share those values.
    /// </summary>
    public enum SgxSensorChannelTypeEnum
    {
        none,
        temperatureTInt,
        temperatureTExtPt1000,
        temperatureTExtDigi,
        humidityRHInt,
        humidityRHExtDigi,
        dewpoint,
        co2Int,
        co2Ext,
        pressure,
        binar,
        msgCount,
        msgNo,
        RH,
        K,
        TC = temperatureTExtDigi,
        RD = humidityRHExtDigi
    }

    /// <summary>
    /// Sensor models (the device kind), each with its own set of four channels.
    /// </summary>
    public enum SgxSensorDevices
    {
        eSgxSensorTInt,
        eSgxSensorTtEEExt,
        eSgxSensorTRHInt,
        eSgxSensorTRHDigiExt,
        eSgxSensorTRHCO2Int,
        eSgxSensorCO2Int,
        eSgxSensorTRHpExtDig,
        eSgxSensorTTBinExt,
        eSgxSensorTRHpInt,
        eSgxSensorTTExt,
        eSgxSensorTBinInt,
        eSgxSensorTTTBinExt,
        eSgxSensorCO2TInt,
        eSgxSensorCO2TpBarExt,
        eSgxSensorTtEEExtExtFw101,
        eSgxSensorDiag,
        eSgxSensorThirdPartyCO2,
        eSgxSensorThirdPartyCO2TRH,
        eSgxSensorThirdPartyCO2TRHdig,
        eSgxSensorThirdPartyPt1000
    }

    /// <summary>
    /// Which way a value crosses an alarm limit.
    /// </summary>
    public enum AlarmDirectionEnum
    {
        up
    }

    /// <summary>
    /// Kind of a binary input.
    /// </summary>
    public enum BinaryInputTypeEnum
    {
    }

    /// <summary>
    /// How the cable of a Pt1000 probe is corrected.
    /// </summary>
    public enum CableCorrectionModeEnum
    {
        resistance
    }

    /// <summary>
    /// The probe whose cable is corrected.
    /// </summary>
    public enum CableCorrectionProbeEnum
    {
        probe2061
    }

    /// <summary>
    /// Radio zone the sensor transmits in.
    /// </summary>
    public enum SgxSensorZoneEnum
    {
        zoneEU
    }

    /// <summary>
    /// The CO2 sensor fitted.
    /// </summary>
    public enum SgxSensorCO2SensorTypeEnum
    {
        st2000ppm
    }

    /// <summary>
    /// How often the sensor measures.
    /// </summary>
    public enum SgxSensorMeasurementIntervalEnum
    {
        min1
    }
}
