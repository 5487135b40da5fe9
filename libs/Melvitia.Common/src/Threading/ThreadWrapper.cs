using System.Threading;

namespace Melvitia.Threading
{
    /// <summary>
    /// A thread that runs Execute; Execute checks Terminated to end when asked.
    /// </summary>
    public abstract class ThreadWrapper
    {
        #region Variables
        private readonly Thread thread;
        private volatile bool terminated;
        #endregion

        #region Properties
        /// <summary>
        /// Set by Terminate.
        /// </summary>
        protected bool Terminated
        {
            get { return terminated; }
        }

        /// <summary>
        /// A background thread does not keep the process running.
        /// </summary>
        public bool IsBackground
        {
            get { return thread.IsBackground; }
            set { thread.IsBackground = value; }
        }
        #endregion

        #region Constructors
        protected ThreadWrapper()
        {
            thread = new Thread(Execute);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The work of the thread.
        /// </summary>
        protected abstract void Execute();

        public void Start()
        {
            thread.Start();
        }

        /// <summary>
        /// Asks Execute to end; it does not wait (see Join).
        /// </summary>
        public void Terminate()
        {
            terminated = true;
        }

        public void Join()
        {
            thread.Join();
        }
        #endregion
    }
}
