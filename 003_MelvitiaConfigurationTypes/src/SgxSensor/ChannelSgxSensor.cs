/*
 * Models one measuring channel of an SGX sensor for data binding: its Type picks the description
 * text and the unit, and the other properties hold cable correction, binary-input states, alarm
 * slots and service adjustment. The explicit setters notify only on a real change; Decimals, Type,
 * CableCorrectionEnabled, Alarms and ServiceAdjustment are auto-properties that notify nothing.
 * The IDataErrorInfo indexer, used by the user interface, and Validate both go through
 * GetValidationError, which checks only CableResistance. The constructor fills the defaults, then
 * two empty alarm slots, then a fresh ValidationError.
 */
using System;
using System.ComponentModel;
using Melvitia.Types;
using Melvitia.GUICompoment.MVVMCommon;
using System.Text.RegularExpressions;

namespace Melvitia.Configuration.Types.SgxSensor
{

	public class ChannelSgxSensor : ModelBase, IChannel, IConfigurationValidation, IDataErrorInfo
	{
		#region Local members
		private int dataFormat;
		private byte number;
		private bool recording;
		private float cableResistance;
		private byte binStateHi;
		private byte binStateLo;
		private BinaryInputTypeEnum binInputType;
		private bool suppressInputChangesSending;
		private byte cableLength;
		private float cableCross;
		private CableCorrectionModeEnum cableCorrectionMode;
		private CableCorrectionProbeEnum cableCorrectionProbeID;
		#endregion

		
		#region Properties
		public byte Decimals { get; set; }

		
		public byte Number {
			get { return number; }
			set
			{
				if(number == value){
					return;
				}
				number = value;
				OnPropertyChanged("Number");
			}
		}
		

		public bool Recording {
			get { return recording; }
			set
			{
				if(recording == value){
					return;
				}
				recording = value;
				OnPropertyChanged("Recording");
			}
		}
		

		/// <summary>
		/// Changing Type raises no notification, so Description, PhysicalUnit and IsBinar, which
		/// are all derived from it, are not announced as changed either.
		/// </summary>
		public SgxSensorChannelTypeEnum Type { get; set; }
		
		
		public string Description {
			get {
				string result = String.Empty;
				// Internal and digital humidity share one text, as do both CO2 kinds. The two
				// message channels get fixed English text instead of a resource, and any other
				// type, including none, falls through to the temperature text.
				switch(Type) {
					case SgxSensorChannelTypeEnum.humidityRHInt:
					case SgxSensorChannelTypeEnum.humidityRHExtDigi:
						result = Melvitia.Configuration.Types.Resources.StrLocal.RelativeHumidityStr;
						break;
					case SgxSensorChannelTypeEnum.dewpoint:
						result = Melvitia.Configuration.Types.Resources.StrLocal.DewPointStr;
						break;
					case SgxSensorChannelTypeEnum.binar:
						result = Melvitia.Configuration.Types.Resources.StrLocal.BinaryInputStr;
						break;
					case SgxSensorChannelTypeEnum.co2Int:
					case SgxSensorChannelTypeEnum.co2Ext:
						result = Melvitia.Configuration.Types.Resources.StrLocal.CO2Str;
						break;
					case SgxSensorChannelTypeEnum.pressure:
						result = Melvitia.Configuration.Types.Resources.StrLocal.PressureStr;
						break;
					case SgxSensorChannelTypeEnum.msgCount:
						result = "Message count";
						break;
					case SgxSensorChannelTypeEnum.msgNo:
						result = "Message number";
						break;
					default:
						result = Melvitia.Configuration.Types.Resources.StrLocal.TemperatureStr;
						break;
				}
				return result;
			}
		}
		

		/// <summary>
		/// The unit is derived from Type through SgxSensorChannelHelper. The empty setter drops any
		/// assigned value, so a co2Int channel always reads ppm.
		/// </summary>
		public string PhysicalUnit{
			get{
				return SgxSensorChannelHelper.GetChannelUnit(Type);
			}
			set {}
		}


		public bool CableCorrectionEnabled {get; set;}
		

		public float CableResistance {
			get { return cableResistance; }
			set
			{
				if(cableResistance == value) {
					return;
				}
				cableResistance = value;
				OnPropertyChanged("CableResistance");
			}
		}
		

		public byte CableLength {
			get { return cableLength; }
			set
			{
				if(cableLength == value) {
					return;
				}
				cableLength = value;
				OnPropertyChanged("CableLength");
			}
		}
		

		public float CableCross {
			get { return cableCross; }
			set
			{
				if(cableCross == value) {
					return;
				}
				cableCross = value;
				OnPropertyChanged("CableCross");
			}
		}


		public CableCorrectionModeEnum CableCorrectionMode {
			get { return cableCorrectionMode; }
			set
			{
				if(cableCorrectionMode == value) {
					return;
				}
				cableCorrectionMode = value;
				OnPropertyChanged("CableCorrectionMode");
			}
		}


		public CableCorrectionProbeEnum CableCorrectionProbeID {
			get { return cableCorrectionProbeID; }
			set
			{
				if(cableCorrectionProbeID == value) {
					return;
				}
				cableCorrectionProbeID = value;
				OnPropertyChanged("CableCorrectionProbeID");
			}
		}
		

		public BinaryInputTypeEnum BinaryInputType {
			get { return binInputType; }
			set
			{
				if(binInputType == value) {
					return;
				}
				binInputType = value;
				OnPropertyChanged("BinaryInputType");
			}
		}
		
		
		/// <summary>
		/// Defines "upper" voltage state for binary input channel.
		/// </summary>
		public byte BinarStateHi {
			get { return binStateHi; }
			set
			{
				if(binStateHi == value) {
					return;
				}
				binStateHi = value;
				OnPropertyChanged("BinarStateHi");
			}
		}


		/// <summary>
		/// Defines "low" voltage state for binary input channel.
		/// </summary>
		public byte BinarStateLo {
			get { return binStateLo; }
			set
			{
				if(binStateLo == value)	{
					return;
				}
				binStateLo = value;
				OnPropertyChanged("BinarStateLo");
			}
		}
		
		
		public bool SuppressInputChangesSending {
			get { return suppressInputChangesSending; }
			set
			{
				if(suppressInputChangesSending == value) {
					return;
				}
				suppressInputChangesSending = value;
				OnPropertyChanged("SuppressInputChangesSending");
			}
		}


		/// <summary>
		/// The constructor creates two slots that hold null, so callers must fill both before
		/// reading an alarm's fields.
		/// </summary>
		public AlarmSgxSensor[] Alarms { get; set; }

		
		public ServiceSettingOnChannel ServiceAdjustment { get; set; }
		
		
		public bool IsBinar{
			get{
				return Type.Equals(SgxSensorChannelTypeEnum.binar);
			}
		}
		

		/// <summary>
		/// Unlike AlarmSgxSensor.DataFormat, this one raises a notification, and it does not pass
		/// its value on to Alarms.
		/// </summary>
		public int DataFormat	{
			get{return dataFormat;}
			set{
				if(dataFormat == value) {
					return;
				}
				dataFormat = value;
				OnPropertyChanged("DataFormat");
			}
		}
		#endregion
		
		
		#region Private procedures
		/// <summary>
		/// Sets cable correction to resistance mode, zero resistance and length, and a 0.34
		/// cross-section. Number, Recording, the binary states, the binary input type and
		/// DataFormat keep their zero defaults.
		/// </summary>
		private void InitializeMembers(){
			suppressInputChangesSending = false;

			cableCorrectionMode = CableCorrectionModeEnum.resistance;
			cableResistance = 0;
			cableLength = 0;
			cableCross = 0.34f;
			cableCorrectionProbeID = CableCorrectionProbeEnum.probe2061;

			ServiceAdjustment = new ServiceSettingOnChannel(null);
		}
		#endregion
		
	
		#region IChannel implementation
		
		
		#region Public procedures
		public ChannelSgxSensor(){
			InitializeMembers();
			Alarms = new AlarmSgxSensor[2];
			// Created last so that Validate can clear its ErrorList; if it were null, Validate
			// would throw on that call.
			ValidationError = new ValidationError();
		}
		#endregion
		#endregion


		#region IDataErrorInfo implementation
		public string this[string propertyName] {
			get {
				// Returns the error text for one bound property, or null when it is valid. The
				// userInterfaceValidation type is passed on, but GetValidationError does not read
				// it.
				return GetValidationError(propertyName, ValidationType.userInterfaceValidation);
			}
		}
		

		/// <summary>
		/// Returns null, so no whole-object error is reported, only per-property ones.
		/// </summary>
		public string Error {
			get {
				return null;
			}
		}
		#endregion


		#region IConfigurationValidation implementation
		public ValidationError ValidationError {get; set;}


		/// <summary>
		/// This is the only property Validate checks. A name added here also needs a matching case
		/// in GetValidationError.
		/// </summary>
		private readonly string[] validatedProperties = new string[] {
			"CableResistance",
		};


		public string GetValidationError(string aPropertyName, ValidationType aType) {
			string result = null;
			// Any other name, including null, returns null, which means valid, whatever aType is.
			if(aPropertyName != null && aPropertyName == "CableResistance") {
				return ValidateCableResistance();
			}

			return result;
		}


		public bool Validate() {
			ValidationError.ErrorList.Clear();
			return ConfigurationValidation.IsValid(
				validatedProperties, 
                GetValidationError, 
                ValidationError
	            );
		}
		#endregion


		#region Private procedures
		/// <summary>
		/// Runs two checks in turn. First comes the open range: 12.8 and -12.8 fail, while 12.75
		/// passes. Then the ToString text must be an optional minus, one or two digits and at most
		/// one decimal digit: "5.3" and "-12.7" pass, while "12.75" fails the format. The dot in
		/// the pattern is unescaped, so any single separator character matches, such as the comma
		/// some cultures print.
		/// </summary>
		private string ValidateCableResistance() {
			if(CableResistance > -12.8 && CableResistance < 12.8) {
				Regex regExp = new Regex(@"^-?\d{1,2}(.\d)?$");
				if(regExp.IsMatch(CableResistance.ToString())) {
					return null;
				} else {
					return "Invalid input format (allowed only numbers in range +-12.7 max. with one decimal).";
				}
			} else {
				return "Invalid cable resistance (range?)";
			}
		}
		#endregion
	}
}
