/*
 * Device-level configuration of an SGX sensor: firmware version checks, identity and zone,
 * pressure correction, record and measurement modes, message-sending settings, thermocouple type
 * and the channel list. The constructor calls InitializeMembers, which writes the notifying values
 * through their backing fields, so the defaults raise no change notifications. IsNeedEraseRecord
 * returns false whatever configuration is passed.
 */
using System;
using System.Collections.Generic;
using Melvitia.Types;



namespace Melvitia.Configuration.Types.SgxSensor 
{
	
	public class ConfigurationSgxSensor : Configuration
	{
		public ConfigurationSgxSensor(){
			InitializeMembers();
		}


		public const byte FIRMWARE_VER_SGX_0_52 = 52;
		public const byte FIRMWARE_VER_SGX_1_00 = 1;

		private bool sendingEnabled;
		private byte sendingInterval;
		private int pressCorr;
		private uint sigfoxModulID;
		private bool remoteSettingsEnabled;
				
		
		public bool IsFWLess52 { 
			get {
				// Reads the first two firmware bytes: 0 and 51 give true, while 0 and 52, or any
				// first byte above 0, give false.
				return ((FourBytesType)Firmware).Data[0] == 0 && ((FourBytesType)Firmware).Data[1] < FIRMWARE_VER_SGX_0_52;
			}
		}


		public bool IsFwLess100 {
			get {
				// True when the first firmware byte is 0, so every 0.x version, 0.52 included,
				// counts as below 1.00.
				return ((FourBytesType)Firmware).Data[0] < FIRMWARE_VER_SGX_1_00;
			}
		}


		public byte CustomerID { get; set; }


		public SgxSensorZoneEnum Zone { get; set; }


		public byte ProbePressureVersion { get; set; }


		public SgxSensorCO2SensorTypeEnum ProbeCO2Version { get; set; }


		public SerialNumberType BoardSN { get; set; }


		public int PressureCorrection { get {return pressCorr;} 
			set {
				if(pressCorr == value){
					return;
				}
				pressCorr = value;
				OnPropertyChanged("PressureCorrection");
			}
		}


		public RecordModeEnum RecordMode { get; set; }


		public SgxSensorMeasurementIntervalEnum MeasInterval { get; set; }


		public bool MsgSendingEnabled {
			get{return sendingEnabled;}
			set{
				if(sendingEnabled == value){
					return;
				}
				sendingEnabled = value;
				OnPropertyChanged("MsgSendingEnabled");
			}
		}


		public bool RemoteSettingsEnabled {
			get{return remoteSettingsEnabled;}
			set{
				if(remoteSettingsEnabled == value){
					return;
				}
				remoteSettingsEnabled = value;
				OnPropertyChanged("RemoteSettingsEnabled");
			}
		}


		public byte TransmitterPerformance { get; set; }
	

		public byte MsgSendingInterval {
			get {return sendingInterval;}
			set{
				if(sendingInterval == value){
					return;
				}	
				sendingInterval = value;
				OnPropertyChanged("MsgSendingInterval");
			}
		}
		
		
		/// <summary>
		/// Unlike the other setters, this one notifies even when the value is unchanged.
		/// SigfoxModulIDHEX, which is derived from it, gets no notification.
		/// </summary>
		public uint SigfoxModulID {
			get{return sigfoxModulID;}
			set {
				sigfoxModulID = value;
				OnPropertyChanged("SigfoxModulID");
			}
			
		}


		public string SigfoxModulIDHEX {
			get{
				// Uppercase hex without leading zeros, so 255 gives "FF", while 0 gives an empty
				// string.
				if(SigfoxModulID != 0) {
					return SigfoxModulID.ToString("X");
				} else {
					return string.Empty;
				}
			}
		}
		
		
		/// <summary>
		/// Type letter of the thermocouple the device measures with ('K', ...); '\0' when it has none.
		/// </summary>
		public char TCType { get; set; }


		/// <summary>
		/// The thermocouple type as text, empty when the device has none.
		/// </summary>
		public string TCTypeStr {
			get {
				return TCType == '\0' ? string.Empty : TCType.ToString();
			}
		}
		
		
		public List<ChannelSgxSensor> Channels { get; set; }
		
	
		/// <summary>
		/// DateTime.Now is read twice, so the two clocks can differ slightly. sigfoxModulID,
		/// remoteSettingsEnabled and TCType keep their defaults, so SigfoxModulIDHEX and TCTypeStr
		/// start out empty.
		/// </summary>
		private void InitializeMembers(){
			DeviceDescription = "";
			TimeClock = DateTime.Now;
			RelatedSystemTimeClock = DateTime.Now;
			BoardSN = new SerialNumberType();
			CustomerID = 0;
			Zone = SgxSensorZoneEnum.zoneEU;
			ProbePressureVersion = 0;
			ProbeCO2Version = SgxSensorCO2SensorTypeEnum.st2000ppm;
			pressCorr = 0;
			RecordMode = RecordModeEnum.sample;
			MeasInterval = SgxSensorMeasurementIntervalEnum.min1;
			sendingEnabled = true;
			sendingInterval = 0;
			TransmitterPerformance = 0x0e;
			Channels = new List<ChannelSgxSensor>();
		}
		
		
		/// <summary>
		/// Never reads conf, so null is accepted too.
		/// </summary>
		public override bool IsNeedEraseRecord(Configuration conf)
		{
			return false;
		}
	}
}
