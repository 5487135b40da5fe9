using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Melvitia.CommService.Common;
using Melvitia.Configuration.Types;
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels;
using Melvitia.Display.Views;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Types;

namespace Melvitia.Display
{
    /// <summary>
    /// Holds a display: its settings, the view model that edits them, and its view, which shows
    /// each channel's values as the devices' measured data come.
    /// </summary>
    public class DisplayController : IDisposable
    {
        #region Enums
        /// <summary>
        /// How a display shows its channels.
        /// </summary>
        public enum DisplayViewEnum
        {
            Table,
            Graph,
            Dashboard
        }
        #endregion

        #region Variables
        private readonly Dictionary<DevType, TempUnitAndCompQuantitySettings> specialSettings = new Dictionary<DevType, TempUnitAndCompQuantitySettings>();
        #endregion

        #region Properties
        /// <summary>
        /// The view of the display (DataContext: this controller).
        /// </summary>
        public FrameworkElement View { get; private set; }

        /// <summary>
        /// The channels shown, in the order their values first came.
        /// </summary>
        public ObservableCollection<DisplayChannelModel> Channels { get; private set; }

        /// <summary>Asks the devices shown to clear their channels' minimum and maximum.</summary>
        public ICommand EraseMinMaxValuesCommand { get; private set; }

        /// <summary>Asks the devices shown for the time marks of their minimum and maximum.</summary>
        public ICommand RefreshMinMaxTimeMarkCommand { get; private set; }

        /// <summary>Asks the device to mute its alarm.</summary>
        public ICommand MuteCommand { get; private set; }

        /// <summary>Asks the device to deactivate its alarm memory.</summary>
        public ICommand DeactivateMemoryAlarmCommand { get; private set; }

        /// <summary>
        /// Settings of the display.
        /// </summary>
        public DisplaySettingsModel DisplaySettings { get; private set; }

        /// <summary>
        /// Edits the display's refresh interval and graph range.
        /// </summary>
        public SettingsViewModel SettingsViewModel { get; private set; }

        /// <summary>
        /// The dispatcher of the window that shows the display.
        /// </summary>
        protected Dispatcher Dispatcher { get; private set; }

        /// <summary>
        /// The program's data (company, device names, culture).
        /// </summary>
        protected VisionDataModel.VisionDataModel VisionData { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A display with displaySettings, shown in the window of dispatcher.
        /// </summary>
        public DisplayController(Dispatcher dispatcher, DisplaySettingsModel displaySettings, VisionDataModel.VisionDataModel visionData)
        {
            Dispatcher = dispatcher;
            DisplaySettings = displaySettings;
            VisionData = visionData;
            SettingsViewModel = new SettingsViewModel(displaySettings);
            Channels = new ObservableCollection<DisplayChannelModel>();
            if (displaySettings is CustomDisplaySettingsModel)
                ((CustomDisplaySettingsModel)displaySettings).ChangeSettingsEvent += (sender, e) => Dispatcher.BeginInvoke(new Action(Channels.Clear));

            EraseMinMaxValuesCommand = new RelayCommand(o =>
            {
                foreach (var device in Channels.GroupBy(c => c.SerialNumber))
                {
                    var channels = new BitArray(device.Max(c => c.Index) + 1);
                    foreach (DisplayChannelModel channel in device)
                        channels[channel.Index] = true;
                    EraseMinMaxValuesDelegate?.Invoke(this, new EraseMinMaxValuesEventArgs { DeviceSerialNumber = device.Key, ChannelsNumber = channels });
                }
            }, null);
            RefreshMinMaxTimeMarkCommand = new RelayCommand(o =>
            {
                foreach (int serialNumber in Channels.Select(c => c.SerialNumber).Distinct().ToList())
                    RefreshMinMaxTimeMarkDelegate?.Invoke(this, new DeviceEventArgs { DeviceSerialNumber = serialNumber });
            }, null);
            MuteCommand = new RelayCommand(o => MuteDelegate?.Invoke(this, EventArgs.Empty), null);
            DeactivateMemoryAlarmCommand = new RelayCommand(o => DeactivateMemoryAlarmDelegate?.Invoke(this, EventArgs.Empty), null);
            View = new DisplayView { DataContext = this };
        }
        #endregion

        #region Methods
        /// <summary>
        /// New measured data of the device of configuration, read at time: the channels that the
        /// display shows of that device take their values (on the display's thread).
        /// </summary>
        public void NewDisplayData(Configuration.Types.Configuration configuration, IReadCurrentMeasuredResponseData measuredData, DateTime time)
        {
            if (configuration == null || measuredData == null)
                return;
            DeviceDisplaySettingsModel device = DisplaySettings is CustomDisplaySettingsModel
                ? ((CustomDisplaySettingsModel)DisplaySettings).GetDeviceDisplaySettingsModel(configuration.SerialNumber.ToBCDInt())
                : (DisplaySettings as CommonDisplaySettingsModel)?.DeviceDisplaySettingsModel;
            if (device == null)
                return;

            TempUnitAndCompQuantitySettings settings;
            TemperatureUnitEnum unit = specialSettings.TryGetValue(device.DevType, out settings) ? settings.TemperatureUnit : TemperatureUnitEnum.Celsius;
            List<DisplayChannelModel> values = MeasuredDataDecoder.Decode(configuration, measuredData, unit)
                .Where(c => device.Channels == null || device.Channels.Count == 0 || device.Channels.Contains(c.Number)).ToList();
            Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (DisplayChannelModel value in values)
                {
                    DisplayChannelModel channel = Channels.FirstOrDefault(c => c.SerialNumber == value.SerialNumber && c.Index == value.Index);
                    if (channel == null || channel.Unit != value.Unit || channel.Description != value.Description)
                    {
                        if (channel != null)
                            Channels.Remove(channel);
                        Channels.Add(channel = value);
                    }
                    channel.Value = value.Value;
                    channel.Time = time;
                }
            }));
        }

        /// <summary>
        /// The time marks of a multilogger's minimum and maximum (see NewMinMaxTimeMarksEventArg.Data)
        /// go to its channels shown.
        /// </summary>
        public void NewMinMaxTimeMarks(int serialNumber, byte[] data)
        {
            Func<int, DateTime?> mark = at => at + 4 > data.Length || BitConverter.ToUInt32(data, at) == 0
                ? (DateTime?)null : new DateTime(2000, 1, 1).AddSeconds(BitConverter.ToUInt32(data, at));
            Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (DisplayChannelModel channel in Channels.Where(c => c.SerialNumber == serialNumber))
                {
                    channel.MinTime = mark(channel.Index * 8);
                    channel.MaxTime = mark(channel.Index * 8 + 4);
                }
            }));
        }

        /// <summary>
        /// How the display shows the devices of devType (the unit of their temperatures).
        /// </summary>
        public void SetSpecialSettings(DevType devType, TempUnitAndCompQuantitySettings settings)
        {
            specialSettings[devType] = settings;
        }

        /// <summary>
        /// Passes a message of the display to the log.
        /// </summary>
        protected void OnLogMessage(LogMessageEventArgs e)
        {
            LogMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// The display is closed: nothing more is passed to the log.
        /// </summary>
        public void Dispose()
        {
            LogMessageEvent = null;
            EraseMinMaxValuesDelegate = null;
            RefreshMinMaxTimeMarkDelegate = null;
            MuteDelegate = null;
            DeactivateMemoryAlarmDelegate = null;
        }
        #endregion

        #region Events
        /// <summary>
        /// A message of the display for the log.
        /// </summary>
        public event LogMessageEventHandler LogMessageEvent;

        /// <summary>The user asks to clear the minimum and maximum of a device's channels.</summary>
        public event EventHandler<EraseMinMaxValuesEventArgs> EraseMinMaxValuesDelegate;

        /// <summary>The user asks for the time marks of a device's minimum and maximum.</summary>
        public event EventHandler<DeviceEventArgs> RefreshMinMaxTimeMarkDelegate;

        /// <summary>The user asks to mute the device's alarm.</summary>
        public event EventHandler MuteDelegate;

        /// <summary>The user asks to deactivate the device's alarm memory.</summary>
        public event EventHandler DeactivateMemoryAlarmDelegate;
        #endregion
    }
}
