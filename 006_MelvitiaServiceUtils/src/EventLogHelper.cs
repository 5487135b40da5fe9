/*
 * Builds an EventLog with only its Source set, for EventLogLogger.
 */
using System.Diagnostics;

namespace Melvitia.ServiceUtils
{
   public static class EventLogHelper
   {
      public static EventLog CreateEventLogForSource (string source)
      {
         return new EventLog() {Source = source};
      }
   }
}
