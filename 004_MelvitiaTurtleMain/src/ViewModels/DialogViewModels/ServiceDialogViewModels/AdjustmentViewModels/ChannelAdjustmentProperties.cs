using Melvitia.Configuration.Types.SgxSensor;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels
{
    /// <summary>
    /// How a device channel's adjustment is computed and shown, by what the channel measures: a
    /// Pt1000 input in ADC counts, resistance and temperature; a thermocouple by its voltage; any
    /// other as it is, with an offset mode.
    /// </summary>
    internal class ChannelAdjustmentProperties
    {
        #region Properties
        public bool IsCalcForPt1000 { get; private set; }

        public bool IsCalcThermocouple { get; private set; }

        /// <summary>The device gives the channel's raw value (a sample) for a point.</summary>
        public bool CanReadSample { get; private set; }

        /// <summary>The two-point mode shows first (the only one without an offset mode).</summary>
        public bool IsAdvancedModeDef { get; private set; }

        public string Unit { get; private set; }
        #endregion

        #region Constructors
        /// <summary>An SGX sensor's channel; its raw values are read from the sensor.</summary>
        public ChannelAdjustmentProperties(ChannelSgxSensor channel)
        {
            IsCalcForPt1000 = SgxSensorChannelHelper.IsChannelResistentAdjustment(channel.Type);
            IsCalcThermocouple = channel.Type == SgxSensorChannelTypeEnum.K;
            CanReadSample = true;
            IsAdvancedModeDef = IsCalcForPt1000 || IsCalcThermocouple;
            Unit = SgxSensorChannelHelper.GetChannelUnit(channel.Type);
        }
        #endregion
    }
}
