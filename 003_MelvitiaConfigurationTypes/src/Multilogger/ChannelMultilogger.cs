/*
 * Keeps a channel's number, input number and description in the base's typed dictionaries under
 * the constant keys; every setter goes through the base Setter, so a change is stored only while
 * the parent configuration is in edit mode, or always when there is no parent.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// A measured channel of a multilogger: its number, the input it is measured on and its
    /// description.
    /// </summary>
    public class ChannelMultilogger : OnConfigurationModelBase, IChannel
    {
        #region Constants
        /// <summary>
        /// Each key is also the name raised in the change notice, so it must match its property's
        /// name.
        /// </summary>
        private const string NUMBER = "Number";
        private const string INPUT_NUMBER = "InputNumber";
        private const string DESCRIPTION = "Description";
        #endregion

        #region Properties
        public byte Number { get { return byteMembers[NUMBER]; } set { Setter(NUMBER, value); } }
        public byte InputNumber { get { return byteMembers[INPUT_NUMBER]; } set { Setter(INPUT_NUMBER, value); } }
        public string Description { get { return stringMembers[DESCRIPTION]; } set { Setter(DESCRIPTION, value); } }
        #endregion

        #region Constructors
        public ChannelMultilogger(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            // Every key must be added here before its getter runs, since the getters index the
            // dictionary directly.
            byteMembers.Add(NUMBER, 0);
            byteMembers.Add(INPUT_NUMBER, 0);
            stringMembers.Add(DESCRIPTION, "");
        }
        #endregion
    }
}
