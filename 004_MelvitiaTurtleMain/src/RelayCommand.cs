using System;
using System.Windows.Input;

namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// A simple generic implementation of ICommand for basic commanding
    ///  (see http://stackoverflow.com/questions/1468791/icommand-sample)
    /// </summary>
    public class RelayCommand : Melvitia.GUICompoment.MVVMCommon.RelayCommand, ICommand
    {  
        #region Constructors
        /// <summary>
        /// The one-argument form passes null as canExecute to the base constructor.
        /// </summary>
        public RelayCommand(Action<object> execute) : this(execute, null) { }
        public RelayCommand(Action<object> execute, Predicate<object> canExecute) : 
            base(execute, canExecute) { }
        #endregion

        #region Events
        /// <summary>
        /// Raised when WPF's CommandManager suggests that commands check CanExecute again (the
        /// library's base, which holds no WPF types, never raises it).
        /// </summary>
        public new event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        #endregion
    }
}
