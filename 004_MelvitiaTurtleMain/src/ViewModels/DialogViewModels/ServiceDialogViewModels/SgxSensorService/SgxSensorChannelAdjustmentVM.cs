/*
 * Adjustment view model for one SgxSensor channel, which picks its panel and its read and write
 * path from the channel type. Device-adjustable channels get a two-point panel fed by raw samples.
 * On write, they compute calibration points, fit a line, store K and Q in
 * ChannelData.ServiceAdjustment, and hand the saving to the parent through
 * WriteAdjustmentDataAction. Probe channels use the base EEPROM probe flow. A later probe channel
 * follows a sync channel: the sync channel does the EEPROM read, and this channel copies the
 * result when ReadEEPROMCompletedEvent fires. Other types only show an information panel.
 */
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.SgxSensor;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.SgxSensor;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls;
using Melvitia.Types;
using Melvitia.Utils;
using ConvertUtils = Melvitia.Utils.ConvertUtils;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.SgxSensorService
{
    class SgxSensorChannelAdjustmentVM : AdjustmentVM
    {
        /// <summary>
        /// Set by SgxSensorAdjustmentVM. The read action runs on every device-channel read after
        /// the first one, and the write action runs after a valid calibration line has been
        /// computed.
        /// </summary>
        public Action ReadAdjustmentDataAction;
        public Action WriteAdjustmentDataAction;
        /// <summary>
        /// True until the first ReadData of a device channel, which builds the adjustment panel
        /// instead of reading the configuration.
        /// </summary>
        private bool firstRead;
        /// <summary>
        /// Result of the last SetCalibrationPoints; WriteData stops when it is false.
        /// </summary>
        private bool calibrationLineValid;

        private SgxSensorViewModel SgxSensorVM { get { return DeviceVM as SgxSensorViewModel; } }

        public bool IsTRHSondToAdjustment
        {
            get
            {
                return SgxSensorChannelHelper.IsChannelSondAdjustment(ChannelData.Type);
            }
        }
        public SgxSensorChannelAdjustmentVM SychnChannel { get; private set; }

        /// <summary>
        /// data kanalu, a postupne jsou upravovana
        /// </summary>
        public ChannelSgxSensor ChannelData { get; private set; }

        /// <summary>
        /// The result also depends on the device's TCType, which is null while device info is
        /// missing. So the same channel type can be adjustable on one device and not on another.
        /// </summary>
        public override bool IsDeviceChannelToAdjustment => SgxSensorChannelHelper.IsChannelDeviceAdjustment(ChannelData.Type,SgxSensorVM?.DeviceInfoSgxSensor?.TCType);

        public SgxSensorChannelAdjustmentVM(SgxSensorViewModel sgxSensorViewModel, ChannelSgxSensor channel, SgxSensorChannelAdjustmentVM aSychnChannel) : base(sgxSensorViewModel)
        {
            ChannelData = channel;
            firstRead = true;

            SychnChannel = null;
            // Only probe channels take a sync channel; all other channels keep SychnChannel null.
            if (ChannelData != null && IsTRHSondToAdjustment)
            {
                SychnChannel = aSychnChannel;
                if (SychnChannel != null)
                {
                    // After the sync channel finishes its EEPROM read, this channel shares its
                    // probe data and its TRHAdjustmentVM instance, rebuilds its own panel and
                    // enables writing.
                    SychnChannel.ReadEEPROMCompletedEvent += (sender, e) =>
                    {
                        SondData = SychnChannel.SondData;
                        TRHAdjustmentVM = SychnChannel.TRHAdjustmentVM;
                        lastReadedIEEPROMDigiSondData = SychnChannel.lastReadedIEEPROMDigiSondData;
                        Content = GetCalibrationContentForDigiSond();
                        CanWrite = true;
                    };
                }
            }
           
            // Called last because ReadData, reached from init, checks SychnChannel.
            init();            
        }

        private void init()
        {
            if (ChannelData != null)
            {
                // For a device channel this first ReadData only creates the panel, because
                // firstRead is still true.
                if (SgxSensorChannelHelper.IsChannelDeviceAdjustment(ChannelData.Type, SgxSensorVM?.DeviceInfoSgxSensor?.TCType) || SgxSensorChannelHelper.IsChannelSondAdjustment(ChannelData.Type))
                {
                    ReadData();
                }
                else if (ChannelData.Type == SgxSensorChannelTypeEnum.RH)
                {
                    Content = new NotCommPnl(StrLocal.CannotAdjustThisInputType, StrLocal.CannotAdjustRHType);
                }
                else if (ChannelData.Type == SgxSensorChannelTypeEnum.K)
                {
                    // A K channel reaches this branch only when the device check above rejected it
                    // for the device's TCType, so the message includes that type's name.
                    Content = new NotCommPnl(StrLocal.CannotAdjustThisInputType, StrLocal.ThisIsThermocouple + " " + SgxSensorVM?.DeviceInfoSgxSensor?.TCTypeStr + ". " + StrLocal.AdjustOnlyTcK);
                }
                else
                {
                    Content = new NoMiniDinProbePnl();
                }
            }
            else
            {
                Content = new InputIsNotSetPnl();
            }
        }

        /// <summary>
        /// spusti process cteni aktualni hodnoty z pristroje a v pripade deviceChannel tuto dal pouzije dalsi iteraci
        /// </summary>
        internal override void ReadData()
        {
            if (!IsTRHSondToAdjustment)
            {
                if (firstRead)
                {
                    // ReadSample becomes the panel's sample source, so every sample taken in the
                    // panel triggers one raw-data read from the device.
                    DeviceChannelAdjustmentVM = new DeviceChannelAdjustmentVM(new ChannelAdjustmentProperties(ChannelData), true);
                    DeviceChannelAdjustmentVM.ReadSampleDelegate = ReadSample;
                    Content = new DeviceChannelAdjustmentView() { DataContext = DeviceChannelAdjustmentVM };
                    firstRead = false;
                }
                else
                {
                    // Later reads reload the whole configuration through the parent, and it passes
                    // the fresh channel data back through SetNewChannelData.
                    ReadAdjustmentDataAction?.Invoke();                    
                }
            }
            else
            {
                // Pokud je to RH sonda a jsou oba iputy na jedne RH sonde a zaroven jsou vsechny subjekty propojeny(WPF), tak by se mely nacist vsechny hodnoty jen jednim kanalem, takze nezavadim zbytecke komunikace
                if (SychnChannel == null)
                {
                    // With no sync channel, this probe channel runs the EEPROM read itself.
                    base.ReadData();
                }
                else
                {
                    // The read is delegated to the sync channel. The waiting panel stays until the
                    // ReadEEPROMCompletedEvent handler set in the constructor replaces Content.
                    SychnChannel.ReadData();
                    Content = new WaitingPnl(StrLocal.FixMainServiceReading);
                }
            }
        }

        /// <summary>
        /// metoda pro cteni radove zafiltrovanych hodnot
        /// </summary>
        private DeviceChannelAdjustmentReadSampleResult ReadSample(byte ValueIndex)
        {
            // The operation's outcome is checked right after Start.
            ReadRawDataOperation readRawDataOperation = new ReadRawDataOperation(SgxSensorVM);
            readRawDataOperation.Start();
            if (readRawDataOperation.IsDone && !readRawDataOperation.IsError)
            {
                byte[] data = (readRawDataOperation.ResultData as SgxSensorReadRawDataResponseData).Data;
                // Each channel has a 4-byte float in the raw buffer, and channel numbers start at
                // 1. For example, channel 3 reads bytes 8 to 11.
                float rawValueADC = BitConverter.ToSingle(data, (ChannelData.Number - 1) * 4);
                // The state of the same four bytes is decoded. A non-OK state is passed along with
                // the value instead of dropping the sample.
                FloatAndState floatAndStete = new FloatAndStateCommon(data, (ChannelData.Number - 1) * 4);
                if (floatAndStete.State == ConvertUtils.FloatStateEnum.OK)
                    return new DeviceChannelAdjustmentReadSampleResult(ValueIndex, rawValueADC);
                else
                    return new DeviceChannelAdjustmentReadSampleResult(ValueIndex, rawValueADC, floatAndStete);
            }
            else
            {
                // On failure the result carries the operation's error instead of a value.
                return new DeviceChannelAdjustmentReadSampleResult(ValueIndex, readRawDataOperation.Error);
            }
        }

        /// <summary>
        /// TC maps to the temperature panel and RD to the humidity panel, and both are bound to the
        /// shared TRHAdjustmentVM. SetCalibrationPointToWrite uses the same mapping.
        /// </summary>
        internal override ContentControl GetCalibrationContentForDigiSond()
        {
            ContentControl contentControl = null;
            if (ChannelData != null)
            {
                switch (ChannelData.Type)
                {
                    case SgxSensorChannelTypeEnum.TC:
                        contentControl = new TRH_TAdjustmentPnl() { DataContext = TRHAdjustmentVM };
                        break;
                    case SgxSensorChannelTypeEnum.RD:
                        contentControl = new TRH_RHAdjustmentPnl() { DataContext = TRHAdjustmentVM };
                        break;
                    default:
                        contentControl = new NoMiniDinProbePnl();
                        break;
                }
            }
            else
            {
                contentControl = new InputIsNotSetPnl();
            }
            return contentControl;
        }

        internal override Process GetReadEEPROMDigiSondProcess()
        {
            return new ReadEEPROMDigiSondProcess(SgxSensorVM);
        }

        internal override Process GetWriteEEPROMDigiSondProcess(byte[] writeData)
        {
            return new WriteEEPROMDigiSondProcess(SgxSensorVM, writeData);
        }

        internal override void SetCalibrationPointToWrite()
        {
            switch (ChannelData.Type)
            {
                case SgxSensorChannelTypeEnum.TC:
                    TRHAdjustmentVM.SetTempCalibrationPoints();
                    break;
                case SgxSensorChannelTypeEnum.RD:
                    TRHAdjustmentVM.SetRHCalibrationPoints();
                    break;
                default:
                    DeviceVM.Logging(LogTypeEnum.Error, "Zde by se kod nemel dostat(2). Trida ULoggerChannelAdjustmentVM v namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.ULoggerService");
                    break;
            }
        }

        /// <summary>
        /// After a configuration re-read this points ChannelData at the object in the new
        /// configuration, so later writes edit what the parent encodes. The panel, if it exists,
        /// receives the new ServiceAdjustment.
        /// </summary>
        internal void SetNewChannelData(ChannelSgxSensor aChannelData)
        {
            ChannelData = aChannelData;
            if (DeviceChannelAdjustmentVM != null)
            {
                DeviceChannelAdjustmentVM.SetAdjustmentData(aChannelData.ServiceAdjustment, null);
            }
        }

        #region Ulits internal methods/functons

        /// <summary>
        /// Probe channels use the base write, device-adjustable channels compute and save
        /// calibration, and any other channel does nothing.
        /// </summary>
        internal override void WriteData()
        {
            if (IsTRHSondToAdjustment)
            {
                // Pokud je to RH sonda a jsou oba iputy na jedne RH sonde a zaroven jsou vsechny subjekty propojeny(WPF), tak by se mely vsechny hodnoty zapsat do sondy na adrese vsech kanalu uprostred hodinkove adresy, takze nezavadim zbytecke komunikace
                base.WriteData();
            }
            else
            {
                if (IsDeviceChannelToAdjustment)
                {
                    // Buttons stay disabled from here unless the calibration line is invalid, in
                    // which case they are enabled again before returning.
                    SetButton(false);
                    SetCalibrationPoints();
                    if (!calibrationLineValid)
                    {
                        SetButton(true);
                        return;
                    }
                    DeviceChannelAdjustmentVM.SetWaiting(StrLocal.FixMainConfigWritingData);
                    WriteAdjustmentDataAction?.Invoke();
                }
            }
        }

        private void SetCalibrationPoints()
        {
            // Must run first, because the New* values read below are produced by it.
            DeviceChannelAdjustmentVM.CheckAndCalculateByMode();
            // Resistive channels store ADC raw values and Pt1000 resistances, K channels store raw
            // values and thermocouple voltages, and other types store raw and final values
            // unchanged.
            if (SgxSensorChannelHelper.IsChannelResistentAdjustment(ChannelData.Type))
            {
                ChannelData.ServiceAdjustment.PointAADC = DeviceChannelAdjustmentVM.NewRawValueADC1;
                ChannelData.ServiceAdjustment.PointBADC = DeviceChannelAdjustmentVM.NewRawValueADC2;
                ChannelData.ServiceAdjustment.PointAValue = Quantities.Calculations.CalcResist_Pt1000(DeviceChannelAdjustmentVM.NewFinalValue1);
                ChannelData.ServiceAdjustment.PointBValue = Quantities.Calculations.CalcResist_Pt1000(DeviceChannelAdjustmentVM.NewFinalValue2);
            }
            else if (ChannelData.Type == SgxSensorChannelTypeEnum.K)
            {
                ChannelData.ServiceAdjustment.PointAADC = DeviceChannelAdjustmentVM.NewRawValue1;
                ChannelData.ServiceAdjustment.PointBADC = DeviceChannelAdjustmentVM.NewRawValue2;
                ChannelData.ServiceAdjustment.PointAValue = Quantities.Calculations.CalcVoltage_Thermocouple_K(DeviceChannelAdjustmentVM.NewFinalValue1);
                ChannelData.ServiceAdjustment.PointBValue = Quantities.Calculations.CalcVoltage_Thermocouple_K(DeviceChannelAdjustmentVM.NewFinalValue2);
            }
            else
            {
                ChannelData.ServiceAdjustment.PointAADC = DeviceChannelAdjustmentVM.NewRawValue1;
                ChannelData.ServiceAdjustment.PointBADC = DeviceChannelAdjustmentVM.NewRawValue2;
                ChannelData.ServiceAdjustment.PointAValue = DeviceChannelAdjustmentVM.NewFinalValue1;
                ChannelData.ServiceAdjustment.PointBValue = DeviceChannelAdjustmentVM.NewFinalValue2;
            }
            float q;
            float k;
            // Fits a line through (PointAADC, PointAValue) and (PointBADC, PointBValue). On
            // failure the dialog below tells the user the raw values cannot be the same.
            bool result = Quantities.Calculations.CalcLineFormula(ChannelData.ServiceAdjustment.PointAADC,
                ChannelData.ServiceAdjustment.PointAValue,
                ChannelData.ServiceAdjustment.PointBADC,
                ChannelData.ServiceAdjustment.PointBValue,
                out q, out k);
            // On failure the four points above are already overwritten, but CalibConstK and
            // CalibConstQ keep their previous values.
            calibrationLineValid = result;
            if (!result)
            {
                BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok, StrLocal.FixServiceDlgProcessFailed, StrLocal.RawValuesCannotBeSame);
                return;
            }
            ChannelData.ServiceAdjustment.CalibConstK = k;
            ChannelData.ServiceAdjustment.CalibConstQ = q;
        }

        /// <summary>
        /// Notifies listeners through the change event and sets CanRead and CanWrite together.
        /// </summary>
        void SetButton(bool isEnabled)
        {
            OnChangeCanButtonsEvent(this, new BoolChangeEventArgs(isEnabled));
            CanRead = isEnabled;
            CanWrite = isEnabled;
        }

        #endregion Ulits internal methods/functons
    }
}
