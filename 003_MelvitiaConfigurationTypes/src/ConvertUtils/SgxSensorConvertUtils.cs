/*
 * Converts a ConfigurationSgxSensor into an SgxSensorConfigurationPatchVM in one pass. It copies
 * the sending interval and routes the single pressure value to one of two cloud fields. It then
 * builds one cloud channel per source channel, carrying its recording flag, its binary-input
 * settings and its alarms.
 */
using Melvitia.Configuration.Types;
using Melvitia.Types.Cloud.Configuration.SgxSensor;
using System;
using CommonSgxSensor = Melvitia.Configuration.Types.SgxSensor;
using CloudSgxSensor = Melvitia.Types.Cloud.Configuration.SgxSensor;
using Melvitia.Types.Cloud.Configuration;

namespace Melvitia.Configuration.Types.ConvertUtils
{
    public static class SgxSensorConvertUtils
    {
        public static SgxSensorConfigurationPatchVM ConvertConfVisionToConfCloud(CommonSgxSensor.ConfigurationSgxSensor confVision)
        {
            var confCloud = new SgxSensorConfigurationPatchVM();

            confCloud.SendingInterval = (int)confVision.MsgSendingInterval;

            // If any channel has the pressure type, PressureCorrection goes to CorrectionPress;
            // otherwise the same value goes to AtmosphericPress, so only one of the two fields is
            // set.
            if (confVision.Channels.Exists(ch => ch.Type == CommonSgxSensor.SgxSensorChannelTypeEnum.pressure))
            {
                confCloud.CorrectionPress = (double)confVision.PressureCorrection;             
            }
            else
            {
                confCloud.AtmosphericPress = (double)confVision.PressureCorrection;        
            }

            foreach (var chConfVision in confVision.Channels)
            {
                var chConfCloud = new ChannelConfigurationVM();

                chConfCloud.Enabled = chConfVision.Recording;

                // Binary fields are written only for IsBinar channels; other channels keep
                // whatever ChannelConfigurationVM starts with.
                if (chConfVision.IsBinar)
                {
                    chConfCloud.BinInputType = (int)chConfVision.BinaryInputType;
                    chConfCloud.BinModeH = (int)chConfVision.BinarStateHi;
                    chConfCloud.BinModeL = (int)chConfVision.BinarStateLo;
                    chConfCloud.SuppressChanges = chConfVision.SuppressInputChangesSending ? 1 : 0;
                }

                // Alarm keys are 1-based positions within this channel's list, restarting for each
                // channel; three alarms become keys 1, 2 and 3.
                var iAlarmNumber = 1;
                foreach (var alarmVision in chConfVision.Alarms)
                {
                    var alarmCloud = new AlarmConfigurationVM();
                    alarmCloud.Enabled = alarmVision.Enabled;
                    alarmCloud.Delay = (int)alarmVision.Delay;
                    alarmCloud.Direction = (int)alarmVision.Direction;
                    alarmCloud.Hysteresis = (int)alarmVision.Hysteresis;
                    alarmCloud.Limit = (double)alarmVision.Limit;
                    chConfCloud.Alarms.Add(iAlarmNumber, alarmCloud);
                    iAlarmNumber += 1;
                }

                // Channels are keyed by their own Number, not by their position in the list.
                confCloud.Channels.Add((int)chConfVision.Number, chConfCloud);
            }


            return confCloud;
        }
    }
}
