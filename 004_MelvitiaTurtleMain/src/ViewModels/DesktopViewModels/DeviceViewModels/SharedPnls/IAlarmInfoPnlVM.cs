
/*
 * Describes the alarm panel state of a device view model, with one readable and settable flag per
 * alarm kind plus a read-only IsAlarm. Some Is flags have a read-only Has partner. Mute and
 * memory-alarm deactivation each pair a visibility flag with a command. The interface has no
 * access modifier, so it is internal to its assembly.
 */
namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SharedPnls
{
    interface IAlarmInfoPnlVM
    {
        bool IsAlarm { get;}



        bool IsOnAnyChannelAlarm { get; set; }



        bool IsMeasuredErrorAlarm { get; set; }

        bool IsSelftestErrorAlarm { get; set; }
        bool HasSelftestErrorAlarm { get;}

        bool IsExternalPowerAlarm { get; set; }

        bool IsConfigurationAlarm { get; set; }

        bool IsMemoryLimitAlarm { get; set; }

        bool IsLowBatteryAlarm { get; set; }
        bool HasLowBatteryAlarm { get; }

        bool IsBatteryDischargedAlarm { get; set; }
        bool HasBatteryDischargedAlarm { get; }


        bool IsAcousticAlarm { get; set; }


        bool IsAlarmOut { get; set; }
        bool HasAlarmOut { get; }

        bool IsLEDSignaling { get; set; }
        bool HasLEDSignaling { get; }


        bool IsVisbleMute { get; }
        System.Windows.Input.ICommand MuteCommand { get; }

        bool IsVisbleDeactivate { get; }
        System.Windows.Input.ICommand DeactivateMemoryAlarmCommand { get; }







    }
}
