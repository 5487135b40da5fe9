/*
 * Holds the two-point adjustment state of one device channel and converts it according to the
 * channel's mode: Pt1000, thermocouple, or plain values with an optional offset. SetAdjustmentData
 * loads the stored points into the Current properties and copies them into the New properties that
 * the user edits. The ReadSample commands fetch a live sample for point 1 or 2 on a worker thread
 * through ReadSampleDelegate and fill the New values. CheckAndCalculateByMode derives new final
 * values in offset mode. SetAdjustmentData must run before samples are read or raw values are
 * edited on a Pt1000 channel, since those paths use the stored constants.
 */
using Melvitia.Configuration.Types;
using Melvitia.Quantities;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Types;
using Melvitia.Utils;
using ConvertUtils = Melvitia.Utils.ConvertUtils;
using System;
using System.Threading;
using System.Windows;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels
{
    //This use a func for read ADC value
    #region ReadSampleResult,
    internal class DeviceChannelAdjustmentReadSampleResult
    {
        public byte ValueIndex { get; private set; }
        public float Value { get; private set; }
        public bool HasValue { get; private set; }
        public Exception Exc { get; private set; }
        /// <summary>
        /// Successful sample: HasValue is set and Exc stays null.
        /// </summary>
        public DeviceChannelAdjustmentReadSampleResult(byte aValueIndex, float aValue)
        {
            ValueIndex = aValueIndex;
            HasValue = true;
            Exc = null;
            Value = aValue;
        }
        /// <summary>
        /// Failed sample: HasValue is false and Value keeps its default of 0, so callers must check
        /// HasValue before using Value.
        /// </summary>
        public DeviceChannelAdjustmentReadSampleResult(byte aValueIndex, Exception aExc)
        {
            ValueIndex = aValueIndex;
            HasValue = false;
            Exc = aExc;
        }
        //FloatAndState
        private FloatAndState f;
        /// <summary>
        /// Value comes from aValue, but HasValue is true only when the supplied state is NEW, so a
        /// sample in any other state reads as missing.
        /// </summary>
        public DeviceChannelAdjustmentReadSampleResult(byte aValueIndex, float aValue, FloatAndState f)
        {
            this.f = f;
            ValueIndex = aValueIndex;
            Value = aValue;
            Exc = null;
            HasValue = f.State == ConvertUtils.FloatStateEnum.NEW;
        }
    }
    #endregion
    internal class DeviceChannelAdjustmentVM : ViewModelBase
    {
        /// <summary>
        /// Invoked on a worker thread with point index 1 or 2. If it is null, the read yields no
        /// result and the point's error flag is raised.
        /// </summary>
        internal ReadSampleDelegate ReadSampleDelegate;
        public ServiceSettingOnChannel AdjustmentData { get; private set; }
        /// <summary>
        /// The setter also raises the visibility notification, because the date line is shown only
        /// while a value is present.
        /// </summary>
        public DateTime? DateTimeOfLastAdjustment
        {
            get { return dateTimeOfLastAdjustment; }
            private set
            {
                dateTimeOfLastAdjustment = value;
                OnPropertyChanged("DateTimeOfLastAdjustment");
                OnPropertyChanged("DateTimeOfLastAdjustmentVisibility");
            }
        }
        public Visibility DateTimeOfLastAdjustmentVisibility
        {
            get
            {
                if (!dateTimeOfLastAdjustment.HasValue)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        //TYPE FLOAT
        #region Properties



        private float currentFinalValue1;

        public float NewFinalValue1
        {
            get { return newFinalValue1; }
            set
            {
                newFinalValue1 = value;
                OnPropertyChanged("NewFinalValue1");
            }
        }
        public float NewFinalValue2
        {
            get { return newFinalValue2; }
            set
            {
                newFinalValue2 = value;
                OnPropertyChanged("NewFinalValue2");
            }
        }
        /// <summary>
        /// On a Pt1000 channel, editing the temperature also back-computes the matching ADC value
        /// by inverting the ADC*K+Q map the read path uses. Example: if CalcResist_Pt1000 returned
        /// 1100 with Q 100 and K 0.5, NewRawValueADC1 becomes (1100-100)/0.5 = 2000, rounded to two
        /// decimals.
        /// </summary>
        public float NewRawValue1
        {
            get { return newRawValue1; }
            set
            {
                newRawValue1 = value;
                OnPropertyChanged("NewRawValue1");
                // The K check avoids dividing by zero; with K at 0 the ADC value keeps its old
                // value. AdjustmentData is dereferenced here, so it must already be set on Pt1000
                // channels.
                if (channelAdjustmentProperties.IsCalcForPt1000 && AdjustmentData.CalibConstK != 0)
                {
                    NewRawValueADC1 = (float)Math.Round((double)((Calculations.CalcResist_Pt1000(newRawValue1) - AdjustmentData.CalibConstQ) / AdjustmentData.CalibConstK), 2);
                }
            }
        }
        /// <summary>
        /// Same back-calculation as NewRawValue1, for the second point.
        /// </summary>
        public float NewRawValue2
        {
            get { return newRawValue2; }
            set
            {
                newRawValue2 = value;
                OnPropertyChanged("NewRawValue2");
                if (channelAdjustmentProperties.IsCalcForPt1000 && AdjustmentData.CalibConstK != 0)
                {
                    NewRawValueADC2 = (float)Math.Round((double)((Calculations.CalcResist_Pt1000(newRawValue2) - AdjustmentData.CalibConstQ) / AdjustmentData.CalibConstK), 2);
                }
            }
        }
        /// <summary>
        /// SHOW OR HIDE IN GUI
        /// </summary>
        public float NewRawValueADC1
        {
            get { return newRawValueADC1; }
            set
            {
                newRawValueADC1 = value;
                OnPropertyChanged("NewRawValueADC1");
            }
        }
        /// <summary>
        /// SHOW OR HIDE IN GUI
        /// </summary>
        public float NewRawValueADC2
        {
            get { return newRawValueADC2; }
            set
            {
                newRawValueADC2 = value;
                OnPropertyChanged("NewRawValueADC2");
            }
        }

        /// <summary>
        /// Current values hold what SetAdjustmentData loaded from the stored data and are not
        /// changed by sample reads, which only fill the New values.
        /// </summary>
        public float CurrentFinalValue1
        {
            get { return currentFinalValue1; }
            set
            {
                currentFinalValue1 = value;
                OnPropertyChanged("CurrentFinalValue1");
            }
        }
        public float CurrentFinalValue2
        {
            get { return currentFinalValue2; }
            set
            {
                currentFinalValue2 = value;
                OnPropertyChanged("CurrentFinalValue2");
            }
        }
        public float CurrentRawValue1
        {
            get { return currentRawValue1; }
            set
            {
                currentRawValue1 = value;
                OnPropertyChanged("CurrentRawValue1");
            }
        }
        public float CurrentRawValue2
        {
            get { return currentRawValue2; }
            set
            {
                currentRawValue2 = value;
                OnPropertyChanged("CurrentRawValue2");
            }
        }
        public float CurrentRawValueADC1
        {
            get { return currentRawValueADC1; }
            set
            {
                currentRawValueADC1 = value;
                OnPropertyChanged("CurrentRawValueADC1");
            }
        }
        public float CurrentRawValueADC2
        {
            get { return currentRawValueADC2; }
            set
            {
                currentRawValueADC2 = value;
                OnPropertyChanged("CurrentRawValueADC2");
            }
        }




        //TYPE STRING
        public string Unit
        {
            get { return unit; }
            set
            {
                unit = value;
                OnPropertyChanged("Unit");
            }
        }

        //TYPE BOOL
        public bool IsMeasured
        {
            get { return isMeasured; }
            set
            {
                isMeasured = value;
                OnPropertyChanged("IsMeasured");
            }
        }
        /// <summary>
        /// Raised when a sample read for point 1 returns no result or no value, and cleared when a
        /// new read is requested.
        /// </summary>
        public bool IsReadingSampleError1
        {
            get { return isReadingSampleError1; }
            set
            {
                isReadingSampleError1 = value;
                OnPropertyChanged("IsReadingSampleError1");
            }
        }
        public bool IsReadingSampleError2
        {
            get { return isReadingSampleError2; }
            set
            {
                isReadingSampleError2 = value;
                OnPropertyChanged("IsReadingSampleError2");
            }
        }
        /// <summary>
        /// Set in the constructor only when the channel is measured and its properties allow sample
        /// reads.
        /// </summary>
        public bool CanReadSample
        {
            get { return canReadSample; }
            set
            {
                canReadSample = value;
                OnPropertyChanged("CanReadSample");
            }
        }
        public bool IsWaitingPnl
        {
            get { return isWaitingPnl; }
            set
            {
                isWaitingPnl = value;
                OnPropertyChanged("IsWaitingPnl");
            }
        }
        public string WaitingPnlText
        {
            get { return waitingPnlText; }
            set
            {
                waitingPnlText = value;
                OnPropertyChanged("WaitingPnlText");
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

        /// <summary>
        /// FOR READING SAMPLE PRGBAR
        /// </summary>
        public bool IsReadingSample1
        {
            get { return isReadingSample1; }
            set
            {
                isReadingSample1 = value;
                OnPropertyChanged("IsReadingSample1");
            }
        }
        public bool IsReadingSample2
        {
            get { return isReadingSample2; }
            set
            {
                isReadingSample2 = value;
                OnPropertyChanged("IsReadingSample2");
            }
        }

        public bool IsThermocouple
        {
            get { return channelAdjustmentProperties.IsCalcThermocouple; }
        }

        #region Offset
        /// <summary>
        /// Current offset
        /// </summary>
        public float Offset
        {
            get { return offset; }
            set
            {
                offset = value;
                OnPropertyChanged("Offset");
            }
        }
        public float NewOffset
        {
            get { return newOffset; }
            set
            {
                newOffset = value;
                OnPropertyChanged("NewOffset");
            }
        }
        #endregion Offset
        #region OrtherProp
        /// <summary>
        /// ADC fields are shown only on Pt1000 channels, the exact opposite of
        /// CurrentRawValueVisibility, so one of the two is visible at a time.
        /// </summary>
        public Visibility ADCValueVisibility
        {
            get
            {
                if (!channelAdjustmentProperties.IsCalcForPt1000)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        public Visibility CurrentRawValueVisibility
        {
            get
            {
                if (!channelAdjustmentProperties.IsCalcForPt1000)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Offset mode is offered only on plain channels, the same condition under which
        /// CheckAndCalculateByMode applies the offset.
        /// </summary>
        public Visibility CanOffsetModeModeVisibility
        {
            get
            {
                if (!channelAdjustmentProperties.IsCalcForPt1000 && !channelAdjustmentProperties.IsCalcThermocouple)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        public Visibility RawValueUnitVisibility
        {
            get
            {
                // Always collapsed, whatever the channel mode.
                return Visibility.Collapsed;
            }
        }
        #endregion OrtherProp
        #endregion Properties

        #region Fields
        private bool isMeasured;
        private bool isWaitingPnl;
        private bool isAdvancedMode;
        private bool canReadSample;
        //FOR ERROR IN READING SAMPLE
        private bool isReadingSampleError1;
        private bool isReadingSampleError2;

        //Fot prgBar reading sample
        private bool isReadingSample1;
        private bool isReadingSample2;

        private float offset;
        private float newOffset;

        private string unit;
        private string waitingPnlText;
        private float newFinalValue1;
        private float newFinalValue2;

        private float newRawValue1;
        private float newRawValue2;
        private float newRawValueADC1;
        private float newRawValueADC2;

        private float currentFinalValue2;

        private float currentRawValue1;
        private float currentRawValue2;
        private float currentRawValueADC1;
        private float currentRawValueADC2;
        private DateTime? dateTimeOfLastAdjustment;
        #endregion Fields

        /// <summary>
        /// Fixed at construction; the visibility properties derived from it never raise change
        /// notifications.
        /// </summary>
        private ChannelAdjustmentProperties channelAdjustmentProperties;

        /// <summary>
        /// Starts with the waiting panel shown, and with advanced mode and unit taken from the
        /// channel properties.
        /// </summary>
        public DeviceChannelAdjustmentVM(ChannelAdjustmentProperties aChannelAdjustmentProperties, bool aIsMeasured)
        {
            channelAdjustmentProperties = aChannelAdjustmentProperties;
            IsMeasured = aIsMeasured;
            CanReadSample = IsMeasured && channelAdjustmentProperties.CanReadSample;
            IsWaitingPnl = true;
            IsAdvancedMode = channelAdjustmentProperties.IsAdvancedModeDef;
            Unit = channelAdjustmentProperties.Unit;
            InitCommands();
        }
        #region Commands

        private void InitCommands()
        {
            ReadSample1 = new RelayCommand(o =>
            {
                // The error flag is cleared on the calling thread before the worker starts, so the
                // view drops an old error as soon as the command runs.
                IsReadingSampleError1 = false;
                new Thread(() =>
                {
                    // Each command run starts a new thread. The in-progress flag is checked there,
                    // so a run that finds a read already active does nothing.
                    if (IsReadingSample1)
                    {
                        return;
                    }
                    IsReadingSample1 = true;
                    DeviceChannelAdjustmentReadSampleResult readSampleResult = ReadSampleDelegate?.Invoke(1);
                    if (readSampleResult != null && readSampleResult.HasValue)
                    {
                        // Example for Pt1000: a sample of 2000 with K 0.5 and Q 100 passes 1100 to
                        // CalcTemp_Pt1000, and the result is rounded to one decimal. Setting
                        // NewRawValue1 makes its setter back-compute NewRawValueADC1; the next
                        // line then replaces that with the sampled ADC value.
                        if (channelAdjustmentProperties.IsCalcForPt1000)
                        {
                            NewRawValue1 = (float)Math.Round(Calculations.CalcTemp_Pt1000(new FloatAndStateCommon(readSampleResult.Value * AdjustmentData.CalibConstK + AdjustmentData.CalibConstQ, ConvertUtils.FloatStateEnum.NEW)).Value, 1);
                            NewRawValueADC1 = readSampleResult.Value;
                        }
                        else
                        {
                            NewRawValue1 = readSampleResult.Value;
                        }
                    }
                    else
                    {
                        // Covers both a null result, when no delegate is set, and a result without
                        // a value.
                        IsReadingSampleError1 = true;
                    }
                    // Cleared after either outcome, so the point can be read again.
                    IsReadingSample1 = false;
                }).Start();

            });
            // Mirror of ReadSample1 for the second point, using index 2 and the second set of
            // flags and values.
            ReadSample2 = new RelayCommand(o =>
            {
                IsReadingSampleError2 = false;
                new Thread(() =>
                {
                    if (IsReadingSample2)
                    {
                        return;
                    }
                    IsReadingSample2 = true;
                    DeviceChannelAdjustmentReadSampleResult readSampleResult = ReadSampleDelegate?.Invoke(2);

                    if (readSampleResult != null && readSampleResult.HasValue)
                    {
                        if (channelAdjustmentProperties.IsCalcForPt1000)
                        {
                            NewRawValue2 = (float)Math.Round(Calculations.CalcTemp_Pt1000(new FloatAndStateCommon(readSampleResult.Value * AdjustmentData.CalibConstK + AdjustmentData.CalibConstQ, ConvertUtils.FloatStateEnum.NEW)).Value, 1);
                            NewRawValueADC2 = readSampleResult.Value;
                        }
                        else
                        {
                            NewRawValue2 = readSampleResult.Value;
                        }
                    }
                    else
                    {
                        IsReadingSampleError2 = true;
                    }
                    IsReadingSample2 = false;
                }).Start();
            });

            // These two commands only switch IsAdvancedMode; CheckAndCalculateByMode reads that
            // flag to decide whether the offset is applied.
            GoToOffsetModeCommand = new RelayCommand(o =>
            {
                IsAdvancedMode = false;
            });
            GoToAdvancedModeCommand = new RelayCommand(o =>
            {
                IsAdvancedMode = true;
            });
        }
        public RelayCommand ReadSample1 { get; private set; }
        public RelayCommand ReadSample2 { get; private set; }
        public RelayCommand GoToOffsetModeCommand { get; private set; }
        public RelayCommand GoToAdvancedModeCommand { get; private set; }

        #endregion Commands
        #region Methods

        /// <summary>
        /// Loads stored points according to the channel mode, then resets every New value to the
        /// loaded Current value, discarding pending edits.
        /// </summary>
        public void SetAdjustmentData(ServiceSettingOnChannel aAdjustmentData, DateTime? aDateTimeOfLastAdjustment = null)
        {
            AdjustmentData = aAdjustmentData;
            DateTimeOfLastAdjustment = aDateTimeOfLastAdjustment;

            if (channelAdjustmentProperties.IsCalcForPt1000)
            {
                // Pt1000: stored final values pass through the Pt1000 conversion directly, while
                // raw values come from the stored ADC counts mapped with ADC*K+Q first. All
                // results are rounded to one decimal.
                CurrentFinalValue1 = (float)Math.Round(Calculations.CalcTemp_Pt1000(new FloatAndStateCommon(AdjustmentData.PointAValue, ConvertUtils.FloatStateEnum.NEW)).Value, 1);
                CurrentFinalValue2 = (float)Math.Round(Calculations.CalcTemp_Pt1000(new FloatAndStateCommon(AdjustmentData.PointBValue, ConvertUtils.FloatStateEnum.NEW)).Value, 1);
                CurrentRawValue1 = (float)Math.Round(Calculations.CalcTemp_Pt1000(new FloatAndStateCommon(AdjustmentData.PointAADC * AdjustmentData.CalibConstK + AdjustmentData.CalibConstQ, ConvertUtils.FloatStateEnum.NEW)).Value, 1);
                CurrentRawValue2 = (float)Math.Round(Calculations.CalcTemp_Pt1000(new FloatAndStateCommon(AdjustmentData.PointBADC * AdjustmentData.CalibConstK + AdjustmentData.CalibConstQ, ConvertUtils.FloatStateEnum.NEW)).Value, 1);
                CurrentRawValueADC1 = AdjustmentData.PointAADC;
                CurrentRawValueADC2 = AdjustmentData.PointBADC;
            }
            else if (channelAdjustmentProperties.IsCalcThermocouple)
            {
                // Thermocouple: only the final values are converted; the raw and ADC fields both
                // receive the stored ADC counts.
                CurrentFinalValue1 = (float)Math.Round(Calculations.CalcTemp_Thermocouple_K(new FloatAndStateCommon(AdjustmentData.PointAValue, ConvertUtils.FloatStateEnum.NEW)).Value, 1);
                CurrentFinalValue2 = (float)Math.Round(Calculations.CalcTemp_Thermocouple_K(new FloatAndStateCommon(AdjustmentData.PointBValue, ConvertUtils.FloatStateEnum.NEW)).Value, 1);
                CurrentRawValue1 = AdjustmentData.PointAADC;
                CurrentRawValue2 = AdjustmentData.PointBADC;
                CurrentRawValueADC1 = AdjustmentData.PointAADC;
                CurrentRawValueADC2 = AdjustmentData.PointBADC;
            }
            else
            {
                //ADC ONLY
                CurrentFinalValue1 = AdjustmentData.PointAValue;
                // Plain channels copy the stored values unchanged. Only this branch loads Offset
                // from CalibConstQ and leaves the ADC fields untouched, so in the other modes
                // Offset and NewOffset keep earlier values.
                CurrentFinalValue2 = AdjustmentData.PointBValue;
                CurrentRawValue1 = AdjustmentData.PointAADC;
                CurrentRawValue2 = AdjustmentData.PointBADC;

                //ADC + OFFSET
                Offset = AdjustmentData.CalibConstQ;
            }

            NewFinalValue1 = CurrentFinalValue1;
            NewFinalValue2 = CurrentFinalValue2;

            // On Pt1000 channels these setters back-compute the ADC values, but the two
            // assignments that follow overwrite them with the stored ADC, so the stored counts
            // win.
            NewRawValue1 = CurrentRawValue1;
            NewRawValue2 = CurrentRawValue2;

            NewRawValueADC1 = CurrentRawValueADC1;
            NewRawValueADC2 = CurrentRawValueADC2;

            NewOffset = Offset;
        }
        /// <summary>
        /// Shows the waiting panel with the given text; StopWaiting hides it and leaves the text in
        /// place.
        /// </summary>
        public void SetWaiting(string text)
        {
            IsWaitingPnl = true;
            WaitingPnlText = text;
        }
        public void StopWaiting()
        {
            IsWaitingPnl = false;
        }

        /// <summary>
        /// Only used for modes text,battery and ADC
        /// </summary>
        internal void CheckAndCalculateByMode()
        {
            // Applies only in offset mode on plain channels. The current final values become the
            // new raw values, and each new final value is that value times K plus NewOffset.
            // Example: current 10, K 2 and NewOffset 1 give a new final value of 21.
            if (!IsAdvancedMode && !channelAdjustmentProperties.IsCalcForPt1000 && !channelAdjustmentProperties.IsCalcThermocouple)
            {
                NewRawValue1 = CurrentFinalValue1;
                NewRawValue2 = CurrentFinalValue2;
                NewFinalValue1 = CurrentFinalValue1 * AdjustmentData.CalibConstK + NewOffset;
                NewFinalValue2 = CurrentFinalValue2 * AdjustmentData.CalibConstK + NewOffset;
            }
        }
        #endregion Methods
    }
}
