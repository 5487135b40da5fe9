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

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// How the program shows a device's temperatures and which quantities it computes from them.
    /// </summary>
    public class TempUnitAndCompQuantitySettings
    {
        #region Properties
        /// <summary>The unit of the temperatures shown.</summary>
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>The quantities computed.</summary>
        public System.Collections.Generic.List<ComputedQuantitiesEnum> ComputedQuantities { get; set; }
        #endregion
    }
}
