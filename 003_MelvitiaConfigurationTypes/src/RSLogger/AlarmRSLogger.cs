/*
 * Holds two settings models: ServiceCalibration, a plain set of calibration constants, points and
 * ADC readings that all start at zero, and AlarmRSLogger, a bindable alarm with an enable flag and
 * a bottom and upper limit. Each AlarmRSLogger setter returns early on an equal value, so a change
 * notification fires only on a real change. Validate first clears the old errors, then hands the
 * two limit names and GetValidationError to ConfigurationValidation.IsValid, which fills
 * ValidationError with the results.
 */
using System;
using Melvitia.Types;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.Types.RSLogger {
	public class ServiceCalibration{
			
		public double ConstK{get;set;}
		public double ConstQ{get;set;}
		public double PointUpper{get;set;}
		public double PointBottom{get;set;}
		public Int32 ADCForUpperPoint{get;set;}
		public Int32 ADCForBottomPoint{get;set;}
		public Int32 ADCReferenceForUpperPoint{get;set;}
		public Int32 ADCReferenceForBottomPoint{get;set;}
			
			public ServiceCalibration(){
				ConstK = 0;
				ConstQ = 0;
				PointUpper = 0;
				PointBottom = 0;
				ADCForUpperPoint = 0;
				ADCForBottomPoint = 0;
				ADCReferenceForUpperPoint = 0;
				ADCReferenceForBottomPoint = 0;
			}		
	}
	
	public class AlarmRSLogger:ModelBase {

		private bool enabled;
		private double limitBottom;
		private double limitUpper;
		/// <summary>
		/// These names are used both as change-notification names and as validatedProperties
		/// entries, so they must keep matching the property names.
		/// </summary>
		private const string ENABLED = "Enabled";
		private const string LIMIT_BOTTOM = "LimitBottom";
		private const string LIMIT_UPPER = "LimitUpper";

		public bool Enabled{
			get{return enabled;}
			set{
				if(enabled == value){
					return;
				}
				enabled = value;
				OnPropertyChanged(ENABLED);
			}
		}
		
		public double LimitBottom{
			get{return limitBottom;}
			set{
				if(limitBottom == value){
					return;
				}
				limitBottom = value;
				OnPropertyChanged(LIMIT_BOTTOM);
			}
		}
		
		public double LimitUpper{
			get{return limitUpper;}
			set{
				if(limitUpper == value){
					return;
				}
				limitUpper = value;
				OnPropertyChanged(LIMIT_UPPER);
			}
		}
		
		/// <summary>
		/// The alarm starts disabled with a 0 to 100 range. ValidationError is created here because
		/// Validate clears its ErrorList without a null check.
		/// </summary>
		public AlarmRSLogger(){
			enabled = false;
			limitBottom = 0;
			limitUpper = 100;
			ValidationError = new ValidationError();
		}

		#region IConfigurationValidation implemntation

		public ValidationError ValidationError {get; set;}
		
		private readonly string[] validatedProperties = new string[] {
			LIMIT_BOTTOM,
			LIMIT_UPPER
		};

		public bool Validate() {
			// Clearing first keeps errors from an earlier run from piling up in the list.
			ValidationError.ErrorList.Clear();
			return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
		}		
		

		/// <summary>
		/// Returns null for every property and validation type. Null is the no-error result, as in
		/// ChannelSgxSensor.
		/// </summary>
		public string GetValidationError(string aProperty, ValidationType aType) {
			string result = null;
			
			return result;
		}
		
		#endregion
	}
}
