/*
 * Writes log messages to the Windows event log through an injected EventLog. Each LogTypeEnum
 * value becomes an entry type (Information, Warning or Error) and a numeric event ID. Append picks
 * the entry type with a switch, reads the event ID from LOGTYPEENUM_EVENTID_REFS, trims very long
 * text, and writes one entry prefixed with the type name. A type must appear in both the switch
 * and the table; if either lacks it, Append throws, and Log.InternalAppend swallows that
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;//EventLog

using Melvitia.ServiceUtils.Resources;

namespace Melvitia.ServiceUtils
{
   public class EventLogLogger : ILogger
   {
      private EventLog eventLog;

      /// <summary>
      /// The event IDs are banded by severity: 1 to 3 for standard types, 100s for verbose, 200 and
      /// 300 for warning and error verbose, 400 to 409 for debug levels 0 to 9, and 500 for
      /// COMMSVC_START_OP_VERBOSE.
      /// </summary>
      public const int EVENTID_INFO = 1;
      public const int EVENTID_WARNING = 2;
      public const int EVENTID_ERROR = 3;
      public const int EVENTID_VERBOSE = 100;
      public const int EVENTID_SUPER_VERBOSE = 101;
      public const int EVENTID_DATA_VERBOSE = 102;
      public const int EVENTID_WARNING_VERBOSE = 200;
      public const int EVENTID_ERROR_VERBOSE = 300;
      public const int EVENTID_DEBUG_0 = 400;
      public const int EVENTID_DEBUG_1 = 401;
      public const int EVENTID_DEBUG_2 = 402;
      public const int EVENTID_DEBUG_3 = 403;
      public const int EVENTID_DEBUG_4 = 404;
      public const int EVENTID_DEBUG_5 = 405;
      public const int EVENTID_DEBUG_6 = 406;
      public const int EVENTID_DEBUG_7 = 407;
      public const int EVENTID_DEBUG_8 = 408;
      public const int EVENTID_DEBUG_9 = 409;
      public const int EVENTID_COMMSVCSTARTOPVERBOSE = 500;

      /// <summary>
      /// Maps each log type to the event ID written with its entry. For example, WARN_VERBOSE
      /// produces a Warning entry with ID 200.
      /// </summary>
      public static readonly Dictionary <LogTypeEnum, int> LOGTYPEENUM_EVENTID_REFS = new Dictionary <LogTypeEnum, int>() {
         {LogTypeEnum.INFO            , EVENTID_INFO            },
         {LogTypeEnum.WARN            , EVENTID_WARNING         },
         {LogTypeEnum.ERROR           , EVENTID_ERROR           },
         {LogTypeEnum.VERBOSE         , EVENTID_VERBOSE         },
         {LogTypeEnum.SUPER_VERBOSE   , EVENTID_SUPER_VERBOSE   },
         {LogTypeEnum.DATA_VERBOSE    , EVENTID_DATA_VERBOSE    },
         {LogTypeEnum.WARN_VERBOSE    , EVENTID_WARNING_VERBOSE },
         {LogTypeEnum.ERROR_VERBOSE   , EVENTID_ERROR_VERBOSE   },
         {LogTypeEnum.DEBUG_0         , EVENTID_DEBUG_0         },
         {LogTypeEnum.DEBUG_1         , EVENTID_DEBUG_1         },
         {LogTypeEnum.DEBUG_2         , EVENTID_DEBUG_2         },
         {LogTypeEnum.DEBUG_3         , EVENTID_DEBUG_3         },
         {LogTypeEnum.DEBUG_4         , EVENTID_DEBUG_4         },
         {LogTypeEnum.DEBUG_5         , EVENTID_DEBUG_5         },
         {LogTypeEnum.DEBUG_6         , EVENTID_DEBUG_6         },
         {LogTypeEnum.DEBUG_7         , EVENTID_DEBUG_7         },
         {LogTypeEnum.DEBUG_8         , EVENTID_DEBUG_8         },
         {LogTypeEnum.DEBUG_9         , EVENTID_DEBUG_9         },
         {LogTypeEnum.COMMSVC_START_OP_VERBOSE   , EVENTID_COMMSVCSTARTOPVERBOSE   },
      };

      public EventLogLogger (EventLog eventLog)
      {
         // Rejecting null here means Append never has to check eventLog.
         if (eventLog == null)
            throw new ArgumentNullException ("eventLog");
         this.eventLog = eventLog;
      }

      public void Append (LogTypeEnum type, string msg)
      {
         EventLogEntryType eventLogEntryType;
         // Debug and verbose informational types all share the Information entry type and are told
         // apart only by event ID.
         switch (type)
         {
         case LogTypeEnum.INFO:
         case LogTypeEnum.VERBOSE:
         case LogTypeEnum.SUPER_VERBOSE:
         case LogTypeEnum.DATA_VERBOSE:
         case LogTypeEnum.DEBUG_0:
         case LogTypeEnum.DEBUG_1:
         case LogTypeEnum.DEBUG_2:
         case LogTypeEnum.DEBUG_3:
         case LogTypeEnum.DEBUG_4:
         case LogTypeEnum.DEBUG_5:
         case LogTypeEnum.DEBUG_6:
         case LogTypeEnum.DEBUG_7:
         case LogTypeEnum.DEBUG_8:
         case LogTypeEnum.DEBUG_9:
         case LogTypeEnum.COMMSVC_START_OP_VERBOSE:
            eventLogEntryType = EventLogEntryType.Information;
            break;

         case LogTypeEnum.WARN:
         case LogTypeEnum.WARN_VERBOSE:
            eventLogEntryType = EventLogEntryType.Warning;
            break;

         case LogTypeEnum.ERROR:
         case LogTypeEnum.ERROR_VERBOSE:
            eventLogEntryType = EventLogEntryType.Error;
            break;

         // A new LogTypeEnum value must be added both to this switch and to
         // LOGTYPEENUM_EVENTID_REFS, or Append throws.
         default:
            throw new InvalidOperationException ("EventLogLogger.Append: Unknown LogTypeEnum value.");
         }

         if (!LOGTYPEENUM_EVENTID_REFS.ContainsKey (type))
            throw new InvalidOperationException ("EventLogLogger.Append: Unknown LogTypeEnum value.");

         //limits msg to 10000 characters
         if (msg.Length > 10000)
         {
            // Example: a 12,000-character message keeps its first 10,000 characters plus the
            // 24-character suffix, 10,024 in total, before the type prefix is added. msg must not
            // be null, since its Length is read first.
            msg = msg.Substring (0, 10000) + "...trimmed due to length";
         }

         // The entry text is the type name, a colon and a line break, then the message, e.g.
         // "ERROR:" on the first line.
         eventLog.WriteEntry (type.ToString() + ":" + Environment.NewLine + msg, eventLogEntryType, LOGTYPEENUM_EVENTID_REFS [type]);
      }

      #region DEBUG
      public string ToDebugString ()
      {
         // Fills a localized pattern with the EventLog's Log name and Source.
         return string.Format (StrLocal.FmtServUtilsDebugToString, eventLog.Log, eventLog.Source);
      }
      #endregion
   }
}
