namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// Calibration correction of one input, an entry of CalibrationConstants.Inputs.
    /// </summary>
    public class InputCalibrationConstants : OnConfigurationModelBase
    {
        #region Constructors
        public InputCalibrationConstants(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
        }
        #endregion
    }
}
