using System;
using System.Windows.Input;

namespace Melvitia.GUICompoment.MVVMCommon
{
    /// <summary>
    /// A command that runs an action, allowed when its predicate (if any) says so.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Variables
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;
        #endregion

        #region Constructors
        /// <summary>
        /// A null canExecute allows the command always.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }
        #endregion

        #region Methods
        /// <summary>
        /// True when there is no predicate or the predicate allows the parameter.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        /// <summary>
        /// Runs the action with the parameter.
        /// </summary>
        public void Execute(object parameter)
        {
            execute(parameter);
        }
        #endregion

        #region Events
        /// <summary>
        /// Never raised here: this library holds no WPF types, so nothing asks the command to
        /// re-check CanExecute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }
        #endregion
    }
}
