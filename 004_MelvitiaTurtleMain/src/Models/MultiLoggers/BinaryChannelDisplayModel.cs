using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.MultiLoggers;
using Melvitia.Utils;

namespace Melvitia.Turtle.Main.Models.MultiLoggers
{
    /// <summary>
    /// Display model for a binary channel: an actual value of exactly 0 shows the "false" text, and
    /// any other value shows the "true" text.
    /// </summary>
    public class BinaryChannelDisplayModel : MultiLoggerChannelDisplayModel
    {
        #region Constructor

        public BinaryChannelDisplayModel(ChannelValue channelData, ChannelMultilogger channelConf,
               string BinaryStateFalseDescription, string BinaryStateTrueDescription, string inputDescription)
            : base(channelConf, inputDescription)
        {
            float val = channelData.Actual.Value;

            if (val == 0)
            {
                ActualValue = BinaryStateFalseDescription;
            }
            else
            {
                ActualValue = BinaryStateTrueDescription;
            }

            // IsActValErr is not assigned in this constructor, so this relies on whatever the base
            // class has already set.
            if (IsActValErr) ActValErr = channelData.Actual.State.ToString();
        }

        #endregion //Constructors
    }
}
