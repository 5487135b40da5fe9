namespace Melvitia.ServiceUtils
{
   /// <summary>
   /// The type (level) of a log message. Log's filter sets (LOG_STANDARD, LOG_EVERYTHING) and the
   /// loggers know the first names; the names the main program uses take the value of the level
   /// they mean, so the filters pass them as they pass that level.
   /// </summary>
   public enum LogTypeEnum
   {
      INFO,
      WARN,
      ERROR,
      VERBOSE,
      SUPER_VERBOSE,
      DATA_VERBOSE,
      WARN_VERBOSE,
      ERROR_VERBOSE,
      DEBUG_0,
      DEBUG_1,
      DEBUG_2,
      DEBUG_3,
      DEBUG_4,
      DEBUG_5,
      DEBUG_6,
      DEBUG_7,
      DEBUG_8,
      DEBUG_9,
      COMMSVC_START_OP_VERBOSE,

      // Names of the main program.
      Error = ERROR,          // caught exceptions and failed operations
      error = ERROR,          // the same, in App's start and close
      Warning = WARN,         // warnings of the notify centre
      Info = INFO,            // information of the notify centre
      Debug = DEBUG_0,        // listener counts of the display processes, factory defaults
      Trace = VERBOSE,        // success traces of the cloud calls
      General = VERBOSE,      // a process's state ("Start")
      Message = VERBOSE,      // a process's state ("Start")
      NONSENSE = SUPER_VERBOSE, // routine successes not worth a standard log
      internals = VERBOSE,    // the program's internals, such as its memory size on close
   }
}
