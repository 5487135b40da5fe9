namespace Melvitia.Configuration.Types.Sonds
{
    /// <summary>
    /// Calibration of a digital probe (DigiSond): for temperature and relative humidity each, the
    /// line value = K * raw + Q. A new probe is uncalibrated (K 1, Q 0).
    /// </summary>
    public class DigiSondConfiguration
    {
        #region Properties
        public float CalibTK { get; set; } = 1;
        public float CalibTQ { get; set; }
        public float CalibRHK { get; set; } = 1;
        public float CalibRHQ { get; set; }
        #endregion
    }
}
