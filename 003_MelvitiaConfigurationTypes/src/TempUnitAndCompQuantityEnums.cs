namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// The unit in which temperatures are shown and exported.
    /// </summary>
    public enum TemperatureUnitEnum
    {
        Celsius,
        Fahrenheit
    }

    /// <summary>
    /// Quantities the program computes from measured temperature, humidity and pressure.
    /// </summary>
    public enum ComputedQuantitiesEnum
    {
        DewPoint,
        AbsoluteHumidity,
        SpecificHumidity,
        MixRatio,
        SpecificEnthalpy,
        Humidex
    }
}
