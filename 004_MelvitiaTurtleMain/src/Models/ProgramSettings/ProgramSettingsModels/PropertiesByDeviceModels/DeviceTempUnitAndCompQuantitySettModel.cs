using System;
using System.Collections.ObjectModel;
using Melvitia.Configuration.Types;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>
    /// Model with the necessary properties to configure temperature unit and the computed quantities for <see cref="Device.CommeterDevice"/>.
    /// </summary>
    [Serializable]
    public class DeviceTempUnitAndCompQuantitySettModel : SerializedValidationModelBase
    {
        private TemperatureUnitEnum temperatureUnit;
        private ObservableCollection<ComputedQuantitiesEnum> computedQuantities;

        /// <summary>Gets the unit for events <see cref="Device.CommeterDevice.OnReceivedTemperature(object, Events.ReceiveTemperatureEventArgs)"/> and <see cref="Device.CommeterDevice.OnReceivedPressure(object, Events.ReceivePressureEventArgs)"/>.</summary>
        public TemperatureUnitEnum TemperatureUnit
        {
            get => temperatureUnit;
            set
            {
                temperatureUnit = value;
                OnPropertyChanged(nameof(TemperatureUnit));
            }
        }

        /// <summary>Gets the list of computed quantities to have configured to be computed by commeter</summary>
        public ObservableCollection<ComputedQuantitiesEnum> ComputedQuantities
        {
            get => computedQuantities;
            set
            {
                computedQuantities = value;
                OnPropertyChanged(nameof(ComputedQuantities));
            }
        }

        /// <summary>Initializes a new instance of the <see cref="DeviceTempUnitAndCompQuantitySettModel"/>.</summary>
        public DeviceTempUnitAndCompQuantitySettModel()
        {
            temperatureUnit = TemperatureUnitEnum.Celsius;
            computedQuantities = new ObservableCollection<ComputedQuantitiesEnum>();
        }

        /// <summary>Clone this object.</summary>
        /// <returns>Returns deep copy of this object.</returns>
        public override Object Clone()
        {
            DeviceTempUnitAndCompQuantitySettModel clone = (DeviceTempUnitAndCompQuantitySettModel)base.Clone();
            // The collection is replaced so the clone and the original do not share one list.
            clone.ComputedQuantities = new ObservableCollection<ComputedQuantitiesEnum>();
            foreach (ComputedQuantitiesEnum computedQuantity in computedQuantities)
            {
                clone.ComputedQuantities.Add(computedQuantity);
            }
            return clone;
        }

        /// <summary>
        /// The existing collection is cleared and refilled instead of reassigned, so anything
        /// subscribed to it sees the change. An empty source leaves the list empty.
        /// </summary>
        internal void CopyFrom(DeviceTempUnitAndCompQuantitySettModel deviceTempUnitAndCompQuantitySettModel)
        {
            TemperatureUnit = deviceTempUnitAndCompQuantitySettModel.TemperatureUnit;
            ComputedQuantities.Clear();
            foreach (ComputedQuantitiesEnum computedQuantitiesEnum in deviceTempUnitAndCompQuantitySettModel.ComputedQuantities)
            {
                ComputedQuantities.Add(computedQuantitiesEnum);
            }
        }
    }
}
