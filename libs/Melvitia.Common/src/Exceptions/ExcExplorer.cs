using System;
using System.Text;

namespace Melvitia.Exceptions
{
    /// <summary>
    /// Texts of an exception for the log and for the user.
    /// </summary>
    public class ExcExplorer
    {
        #region Variables
        private readonly Exception exception;
        #endregion

        #region Constructors
        public ExcExplorer(Exception exception)
        {
            this.exception = exception;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Type, message and stack trace of the exception and of each inner one, outermost first.
        /// </summary>
        public string FullDebug
        {
            get
            {
                var sb = new StringBuilder();
                for (Exception exc = exception; exc != null; exc = exc.InnerException)
                {
                    if (exc != exception)
                        sb.AppendLine("--- Inner exception:");
                    sb.AppendLine(exc.GetType().FullName + ": " + exc.Message);
                    if (exc.StackTrace != null)
                        sb.AppendLine(exc.StackTrace);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// The message of the exception, for the user.
        /// </summary>
        public string UserMessage
        {
            get { return exception?.Message ?? ""; }
        }
        #endregion
    }
}
