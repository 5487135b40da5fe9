/*
 * Contract for log sinks: accept typed messages and describe themselves.
 */
namespace Melvitia.ServiceUtils
{
   public delegate void LogAppendDelegate (LogTypeEnum type, string msg);

   public interface ILogger
   {
      void Append (LogTypeEnum type, string msg);
      string ToDebugString ();
   }
}
