using System.Collections.ObjectModel;
using System.Windows.Input;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    /// <summary>
    /// View model of an action control: a button that starts an action, then the list of the
    /// action's steps as they run, and its result.
    /// </summary>
    public abstract class ActionControlVM : ViewModelBase
    {
        #region Variables
        /// <summary>
        /// The step that runs now (the last one started).
        /// </summary>
        protected ActionItemVM actualAction;

        private bool isBeforeRun = true;
        private bool? result;
        #endregion

        #region Properties
        /// <summary>
        /// The steps started so far.
        /// </summary>
        public ObservableCollection<ActionItemVM> Actions { get; } = new ObservableCollection<ActionItemVM>();

        /// <summary>
        /// True until the action starts: the button is shown instead of the steps.
        /// </summary>
        public bool IsBeforeRun
        {
            get { return isBeforeRun; }
            set
            {
                isBeforeRun = value;
                OnPropertyChanged("IsBeforeRun");
            }
        }

        /// <summary>
        /// True when the action ended done, false when it failed, null until it ends.
        /// </summary>
        public bool? Result
        {
            get { return result; }
            private set
            {
                result = value;
                OnPropertyChanged("Result");
            }
        }

        /// <summary>
        /// The button's command: starts the action.
        /// </summary>
        public ICommand ActionCommand { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// An action not started yet.
        /// </summary>
        protected ActionControlVM()
        {
            ActionCommand = new RelayCommand(ActionButtonCommand, null);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the action.
        /// </summary>
        protected abstract void ActionButtonCommand(object o);

        /// <summary>
        /// Starts the next step, named name; it becomes actualAction.
        /// </summary>
        protected void NewAction(string name)
        {
            actualAction = new ActionItemVM(name);
            Actions.Add(actualAction);
        }

        /// <summary>
        /// Ends the action, done or failed.
        /// </summary>
        protected virtual void SetResult(bool isDone)
        {
            Result = isDone;
        }
        #endregion
    }
}
