using System;

namespace Melvitia.ServiceUtils.EventHandlers
{
   /// <summary>
   /// Hands a log message from a worker to whoever writes it.
   /// </summary>
   public delegate void LogMessageEventHandler (object sender, LogMessageEventArgs e);

   /// <summary>
   /// A log message with its type and the exception that caused it, if any.
   /// </summary>
   public class LogMessageEventArgs : EventArgs
   {
      public LogMessageEventArgs (LogTypeEnum logType, string message, Exception exception)
      {
         LogType = logType;
         Message = message;
         Exception = exception;
      }

      public LogTypeEnum LogType {get; private set;}
      public string Message {get; private set;}
      public Exception Exception {get; private set;}
   }
}
