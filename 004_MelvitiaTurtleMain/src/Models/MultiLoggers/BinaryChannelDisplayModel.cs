/*
 * View model for one binary multilogger channel, showing the configured true or false description
 * instead of a number and flagging non-OK states.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.MultiLoggers;
using Melvitia.Utils;
using FloatStateEnum = Melvitia.Utils.ConvertUtils.FloatStateEnum;

namespace Melvitia.Turtle.Main.Models.MultiLoggers
{
    public class BinaryChannelDisplayModel : MultiLoggerChannelDisplayModel
    {
        #region Constructor

        public BinaryChannelDisplayModel(ChannelValue channelData, ChannelMultilogger channelConf,
               string BinaryStateFalseDescription, string BinaryStateTrueDescription, string inputDescription)
            : base(channelConf, inputDescription)
        {
            float val = channelData.Actual.Value;

            // Exactly 0 selects the false text; any other value, such as 1 or -1, selects the true
            // text.
            if (val == 0)
            {
                ActualValue = BinaryStateFalseDescription;
            }
            else
            {
                ActualValue = BinaryStateTrueDescription;
            }

            IsActValErr = channelData.Actual.State != FloatStateEnum.OK;
            // The text is the state's enum name; it stays unset when the state is OK.
            if (IsActValErr) ActValErr = channelData.Actual.State.ToString();
        }

        #endregion //Constructors
    }
}
