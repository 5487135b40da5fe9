/*
 * Backs the display page of the program settings. It exposes choice lists for refresh intervals,
 * graph ranges and system sounds, and turns the alarm's flag-enum Actions into three independent
 * checkboxes. It also offers a command that plays the selected sound through the Windows winmm
 * PlaySound function, called via P/Invoke. All edits go straight into the ProgramSettingsModel
 * passed to the constructor, so the caller's object is changed in place.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Melvitia.Exceptions;
using Melvitia.Display.Models;
using Melvitia.ServiceUtils;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    public class DisplayViewModel : ViewModelBase
    {
        private Models.ProgramSettings.ProgramSettingsModel data;
        /// <summary>
        /// Created once in the constructor, so the range dictionaries exposed below all come from
        /// the same instance for the lifetime of this view model.
        /// </summary>
        private RangesModel rangesModel;

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the error code this call leaves behind.
        /// </summary>
        [DllImport("winmm.dll", SetLastError = true)]
        private static extern bool PlaySound(string pszSound, IntPtr hMod, SoundFlags sf);

        /// <summary>
        /// The values follow the Windows PlaySound flags and can be combined with |. SND_ALIAS_ID
        /// already includes the SND_ALIAS bit, and SND_RESOURCE already includes the SND_MEMORY
        /// bit.
        /// </summary>
        [Flags]
        public enum SoundFlags
        {
            SND_SYNC = 0x0000,  // play synchronously (default)
            SND_ASYNC = 0x0001,  // play asynchronously
            SND_NODEFAULT = 0x0002,  // silence (!default) if sound not found
            SND_MEMORY = 0x0004,  // pszSound points to a memory file
            SND_LOOP = 0x0008,  // loop the sound until next sndPlaySound
            SND_NOSTOP = 0x0010,  // don't stop any currently playing sound
            SND_NOWAIT = 0x00002000, // don't wait if the driver is busy
            SND_ALIAS = 0x00010000, // name is a registry alias
            SND_ALIAS_ID = 0x00110000, // alias is a predefined ID
            SND_FILENAME = 0x00020000, // name is file name
            SND_RESOURCE = 0x00040004  // name is resource name or atom
        }

        public System.Collections.Generic.List<Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.SoundSource> SystemSounds
        {
            get { return Containers.SystemSound.SystemSoundList; }
        }

        /// <summary>
        /// Each of the three SoundAction properties maps one flag of Actions, and each getter tests
        /// its flag with HasFlag.
        /// </summary>
        public bool SoundActionNewAlarm
        {
            get { return data.Display.Alarm.Actions.HasFlag(Models.ProgramSettings.DisplayAlarmSoundActions.newAlarm); }
            set
            {
                if (value == true)
                {
                    data.Display.Alarm.Actions |= Models.ProgramSettings.DisplayAlarmSoundActions.newAlarm;
                }
                else
                {
                    // Clearing works by ANDing with the other two flags, so
                    // newAlarm|internalAcoustic becomes internalAcoustic; any bit outside these
                    // three flags is dropped as well.
                    data.Display.Alarm.Actions &= Models.ProgramSettings.DisplayAlarmSoundActions.internalAcoustic | Models.ProgramSettings.DisplayAlarmSoundActions.externalAcoustic;
                }

                // Only this property's name is raised; the two sibling checkbox properties are not
                // re-notified.
                OnPropertyChanged("SoundActionNewAlarm");
            }
        }

        public bool SoundActionInternal
        {
            get { return data.Display.Alarm.Actions.HasFlag(Models.ProgramSettings.DisplayAlarmSoundActions.internalAcoustic); }
            set
            {
                if (value == true)
                {
                    data.Display.Alarm.Actions |= Models.ProgramSettings.DisplayAlarmSoundActions.internalAcoustic;
                }
                else
                {
                    // Same masking as above with the roles swapped:
                    // newAlarm|internalAcoustic|externalAcoustic becomes
                    // newAlarm|externalAcoustic.
                    data.Display.Alarm.Actions &= Models.ProgramSettings.DisplayAlarmSoundActions.newAlarm | Models.ProgramSettings.DisplayAlarmSoundActions.externalAcoustic;
                }

                OnPropertyChanged("SoundActionInternal");
            }
        }

        public bool SoundActionExternal
        {
            get { return data.Display.Alarm.Actions.HasFlag(Models.ProgramSettings.DisplayAlarmSoundActions.externalAcoustic); }
            set
            {
                if (value == true)
                {
                    data.Display.Alarm.Actions |= Models.ProgramSettings.DisplayAlarmSoundActions.externalAcoustic;
                }
                else
                {
                    data.Display.Alarm.Actions &= Models.ProgramSettings.DisplayAlarmSoundActions.newAlarm | Models.ProgramSettings.DisplayAlarmSoundActions.internalAcoustic;
                }

                OnPropertyChanged("SoundActionExternal");
            }
        }

        public System.Collections.Generic.Dictionary<ushort, string> RefreshIntervals
        {            
            get { return rangesModel.RefreshIntervals; }
        }


        public System.Collections.Generic.Dictionary<ushort, string> RefreshIntervalsBatteryDevices
        {
            get { return rangesModel.RefreshIntervalsBatteryDevices; }
        }

        public System.Collections.Generic.Dictionary<int, string> GraphRanges
        {
            get { return rangesModel.GraphRanges; }
        }

        public Models.ProgramSettings.ProgramSettingsModel Data
        {
            get { return data; }
        }

        public DisplayViewModel(Models.ProgramSettings.ProgramSettingsModel aData)
        {
            this.data = aData;
            this.rangesModel = new RangesModel();
        }

        /// <summary>
        /// Passes the alarm's SoundSource.Section, not Sound, as a registry alias name. SND_ASYNC
        /// makes the call return without waiting for playback. Exceptions are logged with
        /// ExcExplorer's full debug text and are not rethrown.
        /// </summary>
        private void PlayTest()
        {
            int lastWin32Error = 0;
            string messageResult = String.Empty;
            try
            {
                if (!PlaySound(data.Display.Alarm.SoundSource.Section, IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_ALIAS))
                {
                    messageResult = Main.Resources.StrLocal.FixMainUnableToPlaySelectedSound;
                }
            }
            catch (Exception ex)
            {
                ExcExplorer ee = new ExcExplorer(ex);
                FileLog.Instance.Append(LogTypeEnum.ERROR, Main.Resources.StrLocal.FixMainLoggingErrorInPlayTest + ee.FullDebug);
                lastWin32Error = Marshal.GetLastWin32Error();
            }
        }

        /// <summary>
        /// A new RelayCommand is created on every read, and each one runs PlayTest whatever
        /// parameter it receives.
        /// </summary>
        public RelayCommand PlayTestCommand
        {
            get
            {
                return new RelayCommand(o =>
                {
                    PlayTest();
                });
            }
        }
    }
}
