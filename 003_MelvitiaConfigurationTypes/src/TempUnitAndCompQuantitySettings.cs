using System.Collections.Generic;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// The temperature unit and the computed quantities that records and displays of a device
    /// family are shown in (from the family's program settings).
    /// </summary>
    public class TempUnitAndCompQuantitySettings
    {
        #region Properties
        /// <summary>
        /// The unit of the temperatures.
        /// </summary>
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// The quantities computed from temperature and relative humidity.
        /// </summary>
        public List<ComputedQuantitiesEnum> ComputedQuantities { get; set; }
        #endregion
    }
}
