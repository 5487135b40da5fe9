/*
 * View model for a battery-powered sensor device. It reads status through a ping process, loads
 * and decodes the device configuration, writes encoded configuration back, and sends and fetches
 * user recalculation data through a cloud API over HTTPS. Each completed ping decodes battery
 * level, service mode and firmware, then either starts a configuration read or marks the device
 * connected; the firmware object it stores is the one every later decode call uses. The base class
 * drives the download and write sequences through the overridden hooks here. The display settings
 * model is built lazily under a lock, and the reset command polls a background reset operation
 * before refreshing the device state.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.LoraSensor;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.MSXUtils;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Turtle.Main.CommToService.Operations.LoraSensor;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.LoraSensor;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels.LoraSensors;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.LoraSensor;
using Melvitia.Types;
using Melvitia.Types.Cloud;
using Melvitia.Types.Cloud.Configuration;
using Melvitia.VisionCommon;
using Melvitia.Display.Models;
using MelvitiaCloudCommLibrary.API;
using MelvitiaCloudCommLibrary.API.MelvitiaCloudActions;
using MelvitiaCloudCommLibrary.API.Common;
using MelvitiaCloudCommLibrary.Entities.BodyContent.Responses;
using MelvitiaCloudCommLibrary.HttpWebService;
using Newtonsoft.Json;
using UriahCommon.Enums;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor;

public class LoraSensorViewModel : DeviceWithDisplayViewModel
{
    #region cloud conf

    /// <summary>
    /// The cloud API's address for the user recalculation: the CloudBackend setting (appSettings),
    /// by default the cloud's own.
    /// </summary>
    private static readonly string melvitiaCloudApiAdr = System.Configuration.ConfigurationManager.AppSettings["CloudBackend"] ?? "https://cloud-backend.example";

    /// <summary>
    /// Logs in, posts the serie id and key ident with the returned bearer token, and deserializes
    /// the reply into a recalculation record. Returns null when login fails, the post is not
    /// answered with OK, or anything throws; each of these cases is logged.
    /// </summary>
    public DeviceUserRecalculationVM GetUserRecalcFromCloud(int serieId, string keyIdent)
    {
        var actions = new MelvitiaCloudApi(melvitiaCloudApiAdr, null);
        DeviceUserRecalculationVM deviceInfoRecord = null;
        try
        {
            // ServicePointManager is process-wide, so this also sets TLS 1.2 for every later HTTP
            // connection in the application, not only for this call.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; // set TLS 1.2 for the Cloud API

            var loginResponse = actions.LoginAsVision();

            // The property pattern also fails on a null response object or a null Response, so
            // either case goes to the login-failure branch.
            if (loginResponse is { Response: { Status: HttpStatusCode.OK } })
            {
                // The login reply's data is JSON holding the token that the next Post sends as the
                // bearer.
                var bearer = JsonConvert.DeserializeObject<Bearer>(loginResponse.Response.Data);

                var deviceIdentVm = new DeviceIdentVM
                { // pay attention to SerieId and KeyIdent, in the format that is corresponding to actual Cloud Appliaction
                    SerieId = serieId,
                    KeyIdent = keyIdent
                };
                // The same variable is reused, so from here on it holds the reply to the post and
                // no longer the login reply.
                loginResponse = actions.Post("/devicesAdmin/GetUserRecalculation", deviceIdentVm, bearer.Token);

                if (loginResponse.Response.Status == HttpStatusCode.OK)
                {
                    Logging(LogTypeEnum.Trace, "The User Recalculation of " + Model + " (" + keyIdent + ") was get from MELVITIA Cloud successfully.");
                    deviceInfoRecord = JsonConvert.DeserializeObject<DeviceUserRecalculationVM>(loginResponse.Response.Data);
                }
                else
                {
                    Logging(LogTypeEnum.Error, $"The User Recalculation of {Model} ({keyIdent}) was not get from MELVITIA Cloud. The action was finished by answer: {loginResponse.Response.Status} ({loginResponse.Response.Data})");
                }
            }
            else
            {
                Logging(LogTypeEnum.Error, $"The User Recalculation of {Model} ({keyIdent}) was not get from MELVITIA Cloud. Login to MELVITIA Cloud was failed, the action was finished by answer: {loginResponse.Response.Status} ({loginResponse.Response.Data})");
            }
        }
        catch (Exception e)
        {
            Logging(LogTypeEnum.Error, "The User Recalculation of " + Model + " (" + keyIdent + ") was not get from MELVITIA Cloud. There is probably problem with connection. The action was stopped by the error: " + new Exceptions.ExcExplorer(e).FullDebug);
        }
        return deviceInfoRecord;
    }
    /// <summary>
    /// Follows the same login-then-post sequence as the read method, but returns the boolean
    /// carried in the reply body. It returns false on failed login, a non-OK status or any
    /// exception.
    /// </summary>
    private bool SetUserRecalcFromCloud(DeviceUserRecalculationVM deviceUserRecalculationVM)
    {
        var actions = new MelvitiaCloudApi(melvitiaCloudApiAdr, null);
        bool result = false;
        try
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; // set TLS 1.2 for the Cloud API

            var loginResponse = actions.LoginAsVision();

            if (loginResponse is { Response: { Status: HttpStatusCode.OK } })
            {
                var bearer = JsonConvert.DeserializeObject<Bearer>(loginResponse.Response.Data);

                loginResponse = actions.Post("/devicesAdmin/SetUserRecalculation", deviceUserRecalculationVM, bearer.Token);

                if (loginResponse.Response.Status == HttpStatusCode.OK)
                {
                    Logging(LogTypeEnum.Trace, "The User Recalculation of " + Model + " (" + deviceUserRecalculationVM.KeyIdent + ") was sent to MELVITIA Cloud successfully.");
                    // A body that is not "true" or "false" makes bool.Parse throw; the catch below
                    // then logs it and the method returns false.
                    result = bool.Parse(loginResponse.Response.Data);
                }
                else
                {
                    Logging(LogTypeEnum.Error, $"The User Recalculation of {Model} ({deviceUserRecalculationVM.KeyIdent}) was not sent to MELVITIA Cloud. The action was finished by answer: {loginResponse.Response.Status} ({loginResponse.Response.Data})");
                }
            }
            else
            {
                Logging(LogTypeEnum.Error, $"The User Recalculation of {Model} ({deviceUserRecalculationVM.KeyIdent}) was not sent to MELVITIA Cloud. Login to MELVITIA Cloud was failed, the action was finished by answer: {loginResponse.Response.Status} ({loginResponse.Response.Data})");
            }
        }
        catch (Exception e)
        {
            Logging(LogTypeEnum.Error, "The User Recalculation of " + Model + " (" + deviceUserRecalculationVM.KeyIdent + ") was not sent to MELVITIA Cloud. There is probably problem with connection. The action was stopped by the error: " + new Exceptions.ExcExplorer(e).FullDebug);
        }
        return result;
    }

    #endregion


    #region fields

    /// <summary>
    /// Built on first read of CommonDisplaySettingsModel and replaced only through its setter.
    /// </summary>
    private Display.Models.CommonDisplaySettingsModel commonDisplaySettingsModel;
    /// <summary>
    /// Holds 100, 80, 20 or 0, as set from the ping reply's battery bits.
    /// </summary>
    private byte batteryCapacity;
    private bool isServiceMode;

    #endregion

    #region properties

    #region public


    /// <summary>
    /// The first read creates the model from the program's default refresh interval and graph
    /// range. Later reads, while neither the standard nor the custom display is open, reset the
    /// graph range and refresh interval to those defaults, so changes made while no display is open
    /// are dropped.
    /// </summary>
    public override Display.Models.CommonDisplaySettingsModel CommonDisplaySettingsModel
    {
        get
        {
            lock (commonDisplaySettingsModelLocker)
            {
                if (commonDisplaySettingsModel == null)
                {
                    var sharedDeviceDisplaySettingsModel = new Display.Models.SharedDeviceDisplaySettingsModel(ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.LoraSensorProperties.DisplaySettingsModel.DefaultRefreshInterval);
                    commonDisplaySettingsModel = new Display.Models.CommonDisplaySettingsModel(sharedDeviceDisplaySettingsModel, Type, ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.LoraSensorProperties.DisplaySettingsModel.DefaultGraphRange, DeviceInfoData);
                }
                else if (!DisplayPart.IsDisplay && !DisplayPart.IsCustomDisplay)
                {
                    commonDisplaySettingsModel.GraphRange = ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.LoraSensorProperties.DisplaySettingsModel.DefaultGraphRange;
                    commonDisplaySettingsModel.DeviceDisplaySettingsModel.SharedSettings.Refresh = ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.LoraSensorProperties.DisplaySettingsModel.DefaultRefreshInterval;
                }
            }
            return commonDisplaySettingsModel;
        }
        set { lock (commonDisplaySettingsModelLocker) { commonDisplaySettingsModel = value; } }
    }
    /// <summary>
    /// Guards both the lazy creation and the reset in the getter and the assignment in the setter.
    /// </summary>
    private object commonDisplaySettingsModelLocker = new();
    public override DisplayViewModel GetDisplayViewModel()
    {
        return new LoraSensorDisplayVM(this, CommonDisplaySettingsModel);
    }
    public override CommToService.Processes.IDisplayProcess GetSpecificDisplayProcess()
    {
        return new CommToService.Processes.LoraSensor.DisplayProcess(this);
    }
    /// <summary>
    /// Left empty, so min/max reset requests have no effect for this device.
    /// </summary>
    public override void ResetMinMaxValues(BitArray channels) { }
    public override bool IsFullLicence => App.VisionData.LoraSensorData.IsFullLicence;
    /// <summary>
    /// The display name is looked up by the configuration's kind; it is empty until a configuration
    /// has been decoded.
    /// </summary>
    public override string Model => DeviceInfoData != null ? App.VisionData.DeviceTypesNames.GetName(((ushort)DeviceInfoLoraSensor.Kind)) : "";
    public override DevType Type
    {
        get { return DevType.LoraSensor; }
    }
    public override string PicturePath => "/PictureLibrary;component/Pictures/Devices/Sensors.png";

    public byte BatteryCapacity
    {
        get { return batteryCapacity; }
        set
        {
            batteryCapacity = value;
            OnPropertyChanged(nameof(BatteryCapacity));
        }
    }

    // ICommand implementation
    public ICommand ResetCommand { get; private set; }
    public override string RecordIntervalInfo => "";
    protected override bool WantToOrigConfToFile => false;
    /// <summary>
    /// Null until a configuration has been decoded, or when DeviceInfoData holds a different
    /// configuration type.
    /// </summary>
    public ConfigurationLoraSensor DeviceInfoLoraSensor => DeviceInfoData as ConfigurationLoraSensor;

    /// <summary>
    /// Shows the notice only when a configuration is loaded and message sending is disabled in it.
    /// WasRefreshedDeviceInfoData raises the change notification, because this value depends on
    /// DeviceInfoData.
    /// </summary>
    public Visibility SendingIsOffInfoVisibility
    {
        get
        {
            if (DeviceInfoLoraSensor == null) return Visibility.Collapsed;
            if (!DeviceInfoLoraSensor.MsgSendingEnabled) return Visibility.Visible;
            return Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Indicator that device is in service mode.
    /// </summary>
    public bool IsServiceMode
    {
        get { return isServiceMode; }
        set
        {
            isServiceMode = value;
            OnPropertyChanged(nameof(IsServiceMode));
        }
    }
    /// <summary>
    /// The cloud identity uses a fixed serie and no key ident.
    /// </summary>
    public override bool IsMelvitiaCloud => true;
    public override DeviceSerieEnum? SerieId => DeviceSerieEnum.Vision3;
    public override string KeyIdent => null;
    #endregion

    #endregion


    /// <summary>
    /// Adds the home tab, which is selected and cannot be closed. The reset command calls
    /// ResetDevice on whichever thread runs the command, and that call blocks for up to about five
    /// seconds.
    /// </summary>
    public LoraSensorViewModel(DeviceIdent deviceIdent)
        : base(deviceIdent)
    {
       
        // Main TabItem - home
        AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true)
        {
            HeaderTitle = StrLocal.FixMainTabHeaderDeviceHome,
            CanClose = false,
            IsSelected = true,
        });
        ResetCommand = new RelayCommand((o) => { ResetDevice(); });
    }

    protected override Process GetSpecificPingProcess()
    {
        return new PingProcess(this);
    }


    #region process_events

    /// <summary>
    /// Fills the device status from the ping reply, then either starts a configuration read or
    /// marks the device connected.
    /// </summary>
    protected override void pingProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
    {
        var response = e.ResponseData as LoraSensorPingResponseData;
        // Keeps only the top two bits. For example, BattP 0x9A gives 0x80, which maps to 20 %.
        // Because all four two-bit values are covered, a value is always assigned.
        var bat = response.BattP & 0xC0; // 11 00 0000

        if (bat == 0x00)
            BatteryCapacity = 100;
        else if (bat == 0x40)
            BatteryCapacity = 80;
        else if (bat == 0x80)
            BatteryCapacity = 20;
        else if (bat == 0xC0)
            BatteryCapacity = 0;

        // Service mode is bit 5 (0x20) of Scom.
        IsServiceMode = (response.Scom & 0x20) > 0;

        // This must be set before any configuration decode, because both
        // ReadDeviceInfoProcess_CompletedEvent and Configuration_Download3_Decode pass fw to the
        // builder.
        fw = new FirmwareMelvitiaType(response.FW[0], response.FW[1], response.HwId, response.SwApi);
        // A software API above the constant limits functions and records the reason code.
        IsOldCommApi = response.SwApi > TurtleConsts.Instance.SWApiSigfox;
        if (IsOldCommApi) OldCommApiCode = Melvitia.VisionCommon.OldCommApiCodeEnum.NewerSwApi.ToString();

        // CustId values of 0xFF or equal to the program's own id are not treated as a different
        // customer.
        IsOtherCustID = response.CustId != 0xFF && response.CustId != TurtleConsts.Instance.CustId;

        // A configuration read is needed when none is loaded or the device is not marked
        // connected. Its completed or stopped handler then sets IsConnect and clears
        // IsGettingDeviceState.
        if (DeviceInfoData is null || IsConnect == false)
        {
            var proc = new ReadConfigurationProcess(this);
            proc.CompletedEvent += ReadDeviceInfoProcess_CompletedEvent;
            proc.StoppedEvent += ReadDeviceInfoProcess_StoppedEvent;
            proc.Start();
        }
        else
        {
            IsConnect = true;
            IsGettingDeviceState = false;
        }
    }

    /// <summary>
    /// A stopped configuration read leaves the device disconnected and ends the state query.
    /// </summary>
    private void ReadDeviceInfoProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
    {
        IsConnect = false;
        IsGettingDeviceState = false;
    }

    /// <summary>
    /// Decodes the configuration from offset 0 using the firmware stored by the ping handler, then
    /// publishes it and the device description. It resets the channel settings, marks the device
    /// connected and runs the common cloud checks last, after DeviceInfoData is set.
    /// </summary>
    private void ReadDeviceInfoProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
    {
        var conf = new ConfigurationLoraSensor();
        var response = e.ResponseData as LoraSensorReadConfResponseData;
        ConfigurationBuilderError confErrors;
        new ConfigurationBuilderLoraSensor(LogErrorEventHandler).Decode(response.ConfData, 0, conf, fw, out confErrors);
        // An unknown kind reuses the old-API flag, so the rest of the view model restricts
        // functions the same way as for a newer software API.
        if (!LoraSensorChannelHelper.IsKnownKind(conf.Kind))// for unknown kind limit all functions
        {
            IsOldCommApi = true;
            OldCommApiCode = Melvitia.VisionCommon.OldCommApiCodeEnum.UnknownKind.ToString();
        }
        DeviceInfoData = conf;
        Desc = conf.DeviceDescription;
        ChannelsSettings = new();
        IsConnect = true;
        IsGettingDeviceState = false;
        MelvitiaCloudCommonChecking();
    }

    #region download

    protected override Process Configuration_Download2_InitProcess()
    {
        return new ReadConfigurationProcess(this);
    }

    /// <summary>
    /// Decodes into a new configuration object and returns the builder's success flag. The
    /// configuration number comes from the read reply, not from the decoded bytes.
    /// </summary>
    protected override bool Configuration_Download3_Decode(IReadConfResponseData confResponseData, out Configuration.Types.Configuration configuration, out ConfigurationBuilderError errorSummary)
    {
        configuration = new ConfigurationLoraSensor();
        var result = new ConfigurationBuilderLoraSensor(LogErrorEventHandler).Decode(confResponseData.ConfData, 0, configuration, fw, out errorSummary);
        // copy confNum
        if (configuration is ConfigurationWithConfNumber)
            (configuration as ConfigurationWithConfNumber).ConfNumber = (confResponseData as LoraSensorReadConfResponseData).NConf;
        return result;
    }

    protected override void Configuration_Download7_InitGUI(Configuration.Types.Configuration configuration)
    {
        // Whether the editor opens in advanced mode comes from the program settings for this
        // device model.
        ConfigurationGUIController = new LoraSensorConfigurationGUIController(ConfigurationViewEnum.Turtle,
            configuration as ConfigurationLoraSensor, System.Windows.Application.Current.Dispatcher, 0, App.VisionData, true, null,
            ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.LoraSensorProperties.HasSimpleConfModel.IsAdvancedMode);
    }
    #endregion

    #region write conf

    /// <summary>
    /// Encodes into a copy, so the caller's original bytes stay unchanged. A null original is
    /// passed on to the builder as null.
    /// </summary>
    protected override bool Configurtaion_Encode(byte[] originalData, Configuration.Types.Configuration configuration, out byte[] dataToWrite, out ConfigurationBuilderError errorSummary)
    {
        dataToWrite = (byte[])originalData?.Clone();
        return new ConfigurationBuilderLoraSensor(LogErrorEventHandler).Encode(configuration, ref dataToWrite, 0, out errorSummary);
    }

    protected override Process Configuration_Write_InitProcess(ConfigruationSourceTypeEnum confSource)
    {
        return new WriteConfigurationProcess(this);
    }

    /// <summary>
    /// Only the encoded bytes go into the request. The measured-data flags and the configuration
    /// source are not used for this device.
    /// </summary>
    protected override OpRequestData Configuration_Write_SetRequestData(byte[] dataToWrite, Configuration.Types.Configuration configuration,
        bool readMeasuredDataRequested, bool deleteMeasuredDataRequested, ConfigruationSourceTypeEnum confSource)
    {
        return new LoraSensorWriteConfRequestData
        {
            ConfData = dataToWrite,
        };
    }

    /// <summary>
    /// Adds nothing to the base handling.
    /// </summary>
    protected override void WriteConfigurationCompleted(ProcessCompletedEventArgs e)
    {
        base.WriteConfigurationCompleted(e);
    }

    #endregion

    #endregion

    #region methods

    #region public
    /// <summary>
    /// Also notifies the sending-off indicator, because it is derived from the refreshed
    /// configuration.
    /// </summary>
    internal override void WasRefreshedDeviceInfoData()
    {
        base.WasRefreshedDeviceInfoData();
        OnPropertyChanged(nameof(SendingIsOffInfoVisibility));
    }

    #endregion
    #region private
    /// <summary>
    /// Marks the device disconnected and runs the reset on a background thread. It then checks
    /// every 500 ms, up to 10 times (about 5 seconds), and stops the operation if it has not
    /// finished by then.
    /// </summary>
    internal void ResetDevice()
    {
        IsConnect = false;
        ResetOperation resetOperation = new(this);
        Thread thread = new(() => { resetOperation.Start(); });
        thread.Start();

        var totalTime = 0;
        while (!resetOperation.IsDone && totalTime < 10)
        {
            totalTime++;
            Thread.Sleep(500);
        }

        if (!resetOperation.IsDone)
        {
            resetOperation.Stop();
        }

        // A cancelled or failed reset posts a warning. When no exception was recorded, the
        // description is a single space.
        if (resetOperation.IsCancel || resetOperation.IsError)
        {
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.warning,
                    StrLocal.FixMainNotifyFailedReset, null)
            {
                Description = resetOperation.Error == null ? " " : new Exceptions.ExcExplorer(resetOperation.Error).UserMessage,
                DeviceDesc = Desc
            });
        }

        // The device state is queried again after every reset attempt, whether it succeeded or
        // not, which refreshes the connection state set to false above.
        GetDeviceState();
    }

    #endregion

    #endregion



}

/// <summary>
/// Holds the token deserialized from the login reply's JSON data, which the cloud calls above send
/// as the bearer token.
/// </summary>
public class Bearer
{
    public Bearer() { }
    public string Token { get; set; }
}
