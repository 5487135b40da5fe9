/*
 * Edits a probe's temperature and humidity calibration, each held in SondData as the line output =
 * K * input + Q. ComputeCalibrationPoints must run first, because every field is zero until then.
 * It fills two fixed input points per quantity and preloads the offset fields.
 * SetAllCalibrationPoints writes the edited values back. The two commands set IsAdvancedMode,
 * which chooses between writing only a new Q and refitting both K and Q through the two points.
 */
using Melvitia.Configuration.Types.Sonds;
using Melvitia.Configuration.Types;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels
{
	public class TRHAdjustmentVM : ViewModelBase
	{
		float inputTA;
		float inputTB;
		float outputTA;
		float outputTB;
		float inputRHA;
		float inputRHB;
		float outputRHA;
		float outputRHB;

		float newTempOffset;
		float newRHOffset;
		bool isWriteSucces;
		bool isAdvancedMode;

		public DigiSondConfiguration SondData { get; internal set; }
		public bool IsWriteSucces
		{
			get { return isWriteSucces; }
			set
			{
				isWriteSucces = value;
				OnPropertyChanged("IsWriteSucces");
			}
		}

		public bool IsAdvancedMode
		{
			get { return isAdvancedMode; }
			set
			{
				isAdvancedMode = value;
				OnPropertyChanged("IsAdvancedMode");
			}
		}

		public float NewTempOffset
		{
			get { return newTempOffset; }
			set
			{
				newTempOffset = value;
				OnPropertyChanged("NewTempOffset");
			}
		}
		public float InputTA
		{
			get { return inputTA; }
			set
			{
				inputTA = value;
				OnPropertyChanged("InputTA");
			}
		}
		public float InputTB
		{
			get { return inputTB; }
			set
			{
				inputTB = value;
				OnPropertyChanged("InputTB");
			}
		}
		public float OutputTA
		{
			get { return outputTA; }
			set
			{
				outputTA = value;
				OnPropertyChanged("OutputTA");
			}
		}
		public float OutputTB
		{
			get { return outputTB; }
			set
			{
				outputTB = value;
				OnPropertyChanged("OutputTB");
			}
		}
		public float NewRHOffset
		{
			get { return newRHOffset; }
			set
			{
				newRHOffset = value;
				OnPropertyChanged("NewRHOffset");
			}
		}
		public float InputRHA
		{
			get { return inputRHA; }
			set
			{
				inputRHA = value;
				OnPropertyChanged("InputRHA");
			}
		}
		public float InputRHB
		{
			get { return inputRHB; }
			set
			{
				inputRHB = value;
				OnPropertyChanged("InputRHB");
			}
		}
		public float OutputRHA
		{
			get { return outputRHA; }
			set
			{
				outputRHA = value;
				OnPropertyChanged("OutputRHA");
			}
		}
		public float OutputRHB
		{
			get { return outputRHB; }
			set
			{
				outputRHB = value;
				OnPropertyChanged("OutputRHB");
			}
		}

		public TRHAdjustmentVM(DigiSondConfiguration aSondData)
		{
			SondData = aSondData;
			
			isWriteSucces = false;

			// Commands Init
			GoToOffsetModeCommand = new RelayCommand(o =>
			{
				IsAdvancedMode = false;
			});

			GoToAdvancedModeCommand = new RelayCommand(o =>
			{
				IsAdvancedMode = true;
			});
		}

		public RelayCommand GoToOffsetModeCommand
		{
			get; private set;
		}

		public RelayCommand GoToAdvancedModeCommand
		{
			get; private set;
		}

		internal void ComputeCalibrationPoints()
		{
			InputTA = -30.0f;
			InputTB = 80.0f;
			// Outputs come from the current line. Example: with K 1.02 and Q 0.5, input -30 gives
			// 1.02 * -30 + 0.5 = -30.1 and input 80 gives 82.1.
			OutputTA = SondData.CalibTK * InputTA + SondData.CalibTQ;
			OutputTB = SondData.CalibTK * InputTB + SondData.CalibTQ;

			NewTempOffset = SondData.CalibTQ;

			InputRHA = 11.0f;
			InputRHB = 75.0f;
			OutputRHA = SondData.CalibRHK * InputRHA + SondData.CalibRHQ;
			OutputRHB = SondData.CalibRHK * InputRHB + SondData.CalibRHQ;

			NewRHOffset = SondData.CalibRHQ;
		}

		/// <summary>
		/// Temperature and humidity are written independently, each in the mode currently selected
		/// by IsAdvancedMode.
		/// </summary>
		internal void SetAllCalibrationPoints()
		{
			SetTempCalibrationPoints();
			SetRHCalibrationPoints();
		}

		internal void SetTempCalibrationPoints()
		{
			if (IsAdvancedMode)
			{
				float K;
				float Q;
				// Both branches fit the same line through (InputTA, OutputTA) and (InputTB,
				// OutputTB). The condition only separates an identity line or a zero gain from any
				// other current calibration. InputTA and InputTB must differ, otherwise the float
				// division gives infinity or NaN.
				if ((SondData.CalibTK == 1.0f && SondData.CalibTQ == 0.0f) || (SondData.CalibTK == 0.0f))
				{
					// K is the slope between the two points. Example: outputs -29.5 and 80.5 at
					// inputs -30 and 80 give K = 110 / 110 = 1.
					K = (OutputTB - OutputTA) / (InputTB - InputTA);
					// Q is the intercept, equal to OutputTA - K * InputTA. With the same points:
					// (80.5 * -30 - (-29.5) * 80) / -110 = -55 / -110 = 0.5.
					Q = (OutputTB * InputTA - OutputTA * InputTB) / (InputTA - InputTB);
				}
				else
				{
					// The inputs are raw readings (ComputeCalibrationPoints shows the current line
					// at them), so the new K and Q are fitted through them directly and do not
					// stack on the current calibration.
					float inputAWithoutOffset = InputTA;
					float inputBWithoutOffset = InputTB;

					K = (OutputTB - OutputTA) / (inputBWithoutOffset - inputAWithoutOffset);
					Q = (OutputTB * inputAWithoutOffset - OutputTA * inputBWithoutOffset) / (inputAWithoutOffset - inputBWithoutOffset);
				}
				
				// Overwrites both coefficients.
				SondData.CalibTK = K;
				SondData.CalibTQ = Q;
			}
			else
			{
				// Offset mode replaces only Q and keeps the current K. For example, K 1.02 with a
				// new offset of 0.8 becomes output = 1.02 * input + 0.8.
				SondData.CalibTQ = NewTempOffset;
			}
		}

		internal void SetRHCalibrationPoints()
		{
			if (IsAdvancedMode)
			{
				float K;
				float Q;
				// Same rule as for temperature: both branches compute the same fit, and InputRHA
				// must differ from InputRHB.
				if ((SondData.CalibRHK == 1.0f && SondData.CalibRHQ == 0.0f) || (SondData.CalibRHK == 0.0f))
				{
					K = (OutputRHB - OutputRHA) / (InputRHB - InputRHA);
					Q = (OutputRHB * InputRHA - OutputRHA * InputRHB) / (InputRHA - InputRHB);
				}
				else
				{
					// As for temperature, the inputs are raw readings and are fitted directly.
					float inputAWithoutOffset = InputRHA;
					float inputBWithoutOffset = InputRHB;

					K = (OutputRHB - OutputRHA) / (inputBWithoutOffset - inputAWithoutOffset);
					Q = (OutputRHB * inputAWithoutOffset - OutputRHA * inputBWithoutOffset) / (inputAWithoutOffset - inputBWithoutOffset);
				}

				SondData.CalibRHK = K;
				SondData.CalibRHQ = Q;
			}
			else
			{
				// Only the humidity offset changes here, and CalibRHK keeps its current value.
				SondData.CalibRHQ = NewRHOffset;
			}
		}
	}
}
