using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    /// <summary>
    /// One step of an action control: its name, progress, state and a comment on how it ended.
    /// </summary>
    public class ActionItemVM : ViewModelBase
    {
        #region Variables
        private byte progressValue;
        private ActionStateEnum state;
        private string comment;
        #endregion

        #region Properties
        /// <summary>
        /// What the step does.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Progress of the step in percent.
        /// </summary>
        public byte ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// Running until the step ends.
        /// </summary>
        public ActionStateEnum State
        {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }

        /// <summary>
        /// Why the step ended as it did, empty when there is nothing to say.
        /// </summary>
        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                OnPropertyChanged("Comment");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A running step.
        /// </summary>
        public ActionItemVM(string name)
        {
            Name = name;
            state = ActionStateEnum.Running;
        }
        #endregion
    }
}
