using System;

namespace Melvitia.Turtle.ControlLibrary.EventHandlers
{
    /// <summary>
    /// A yes/no state that has changed, such as whether an operation runs or buttons may be used.
    /// </summary>
    public class BoolChangeEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// The state after the change.
        /// </summary>
        public bool NewState { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The state newState after the change.
        /// </summary>
        public BoolChangeEventArgs(bool newState)
        {
            NewState = newState;
        }
        #endregion
    }
}
