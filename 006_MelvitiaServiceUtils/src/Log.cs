/*
 * Base class for a log that fans each message out to a set of ILogger sinks, filtered by a set of
 * enabled LogTypeEnum values. Derived classes call InternalAppend or InternalAppendData, and both
 * check CanAppend first. InternalAppend then passes a NUL-free copy of the text to each sink under
 * loggersLock, ignoring any sink's exception. The sink set and its lock are shared by add, remove,
 * clear, append and the debug output. FormatWithDatetime is a static helper that FileLogger uses
 * to lay out timestamped lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Melvitia.StringUtils;

namespace Melvitia.ServiceUtils
{
   public abstract class Log
   {
      /// <summary>
      /// Preset filter sets to assign to WhatTypesToAppend. LOG_EVERYTHING also drives the name
      /// lookup in GetLogType.
      /// </summary>
      public static readonly HashSet <LogTypeEnum> LOG_NOTHING = new HashSet <LogTypeEnum>();
      public static readonly HashSet <LogTypeEnum> LOG_STANDARD = new HashSet <LogTypeEnum>() {
         LogTypeEnum.INFO,
         LogTypeEnum.WARN,
         LogTypeEnum.ERROR,
      };
      public static readonly HashSet <LogTypeEnum> LOG_EVERYTHING = new HashSet <LogTypeEnum>() {
         LogTypeEnum.INFO,
         LogTypeEnum.WARN,
         LogTypeEnum.ERROR,

         // Verbose
         LogTypeEnum.VERBOSE,
         LogTypeEnum.SUPER_VERBOSE,
         LogTypeEnum.DATA_VERBOSE,
         LogTypeEnum.WARN_VERBOSE,
         LogTypeEnum.ERROR_VERBOSE,

         // Debug
         LogTypeEnum.DEBUG_0,
         LogTypeEnum.DEBUG_1,
         LogTypeEnum.DEBUG_2,
         LogTypeEnum.DEBUG_3,
         LogTypeEnum.DEBUG_4,
         LogTypeEnum.DEBUG_5,
         LogTypeEnum.DEBUG_6,
         LogTypeEnum.DEBUG_7,
         LogTypeEnum.DEBUG_8,
         LogTypeEnum.DEBUG_9,

         LogTypeEnum.COMMSVC_START_OP_VERBOSE,
      };

      private HashSet <ILogger> loggers = new HashSet <ILogger>();
      private object loggersLock = new object();

      /// <summary>
      /// The field starts as the shared LOG_STANDARD instance. Changing the set returned by
      /// WhatTypesToAppend before a new one is assigned therefore changes that preset for every Log
      /// still using it.
      /// </summary>
      private HashSet <LogTypeEnum> whatTypesToAppend = LOG_STANDARD;

      public bool CanAppend (LogTypeEnum type)
      {
         // Returns false when no sink is registered, so callers can skip building costly messages.
         lock (loggersLock)
            return loggers.Any() && whatTypesToAppend.Contains(type);
      }

      public static LogTypeEnum GetLogType (string text)
      {
         // Uses an ordinal, case-sensitive match on the enum name: "WARN" returns WARN, while
         // "warn" throws.
         foreach (LogTypeEnum lte in LOG_EVERYTHING)
            if (lte.ToString() == text)
               return lte;
         throw new Exception ("Unknown type");
      }

      protected void InternalAppend (LogTypeEnum type, string msg)
      {
         lock (loggersLock)
         {
            // C# lock is re-entrant for the same thread, so CanAppend taking loggersLock again
            // does not deadlock here.
            if (CanAppend(type))
            {
               // Sinks run while the lock is held, so a slow sink delays every other thread that
               // logs, adds or removes a sink.
               foreach (ILogger logger in loggers)
               {
                  // A failing sink, or a null msg, is skipped, so the remaining sinks still
                  // receive the message.
                  try
                  {
                     // NUL characters are shown as '▯' before reaching a sink, and this copy is
                     // rebuilt for each sink.
                     var converted = msg.Select(c => c == '\0' ? '▯' : c).ToArray();
                     var convertedString = new string(converted);
                     logger.Append(type, convertedString);
                  }
                  catch
                  {
                     // Ignore
                  }
               }
            }
         }
      }

      public delegate byte[] DataDecoder (byte[] data);

      protected void InternalAppendData (string msg, byte[] data, DataDecoder decoder = null)
      {
         // This check comes before decoding, so nothing is built when DATA_VERBOSE is filtered out
         // or no sink exists.
         if (!CanAppend(LogTypeEnum.DATA_VERBOSE))
            return;

         var sb = new StringBuilder(msg);

         if (decoder != null)
         {
            try
            {
               // If the decoder fails, the original bytes are kept and the error text is added to
               // the message.
               data = decoder(data);
            }
            catch (Exception e)
            {
               sb.AppendLine();
               sb.AppendLine
               (
                  string.Format("Log.InternalAppendData: Decoder was assigned but decoding failed: {0}", e.Message)
               );
            }
         }

         // A line break separates the header text from the byte dump only when there is header
         // text.
         if (sb.Length > 0)
            sb.AppendLine();

         sb.Append(StringHelper.DataToNiceString(data));

         InternalAppend(LogTypeEnum.DATA_VERBOSE, sb.ToString());
      }

      public void AddLogger (ILogger logger)
      {
         lock (loggersLock)
            loggers.Add(logger);
      }

      public void RemoveLogger (ILogger logger)
      {
         lock (loggersLock)
            loggers.Remove(logger);
      }

      public void ClearLoggers ()
      {
         lock (loggersLock)
            loggers.Clear();
      }

      public HashSet <LogTypeEnum> WhatTypesToAppend
      {
         get {return whatTypesToAppend;}
         set {whatTypesToAppend = value;}
      }

      public static StringBuilder FormatWithDatetime (LogTypeEnum type, string msg)
      {
         var sb = new StringBuilder();
         const string FMTDATETIME = "yy-MM-dd HH:mm:ss:fff";
         // Splits only on Environment.NewLine. Empty lines are dropped here and whitespace-only
         // lines below. A message with no visible text yields null, which FileLogger treats as
         // nothing to write.
         var lines = msg.Split(new string[]{Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
         if (lines.Length == 0)
            return null;

         int i;
         var firstNonEmptyLineIndex = -1;
         for (i = 0; i < lines.Length; i++)
            if (lines[i].Trim() != string.Empty)
            {
               firstNonEmptyLineIndex = i;
               break;
            }

         if (firstNonEmptyLineIndex < 0)
            return null;

         // The prefix uses local time: the 21-character timestamp padded to 23, plus the type
         // padded to 13, makes 36 columns, matching INDENT. For example, INFO with lines "a" and
         // "b" gives "<timestamp>  INFO         a", then 36 spaces and "b".
         var sDateTime = DateTime.Now.ToString(FMTDATETIME).PadRight(23);
         var sType = type.ToString().PadRight(13);
         sb.AppendLine(string.Format("{0}{1}{2}", sDateTime, sType, lines[firstNonEmptyLineIndex]));

         const int INDENT = 36;//when you have more than one line
         for (i = firstNonEmptyLineIndex + 1; i < lines.Length; i++)
            if (lines[i].Trim() != string.Empty)
               sb.AppendLine(string.Format("{0}{1}", "".PadRight(INDENT), lines[i]));

         return sb;
      }
      #region DEBUG
      public string ToDebugString ()
      {
         var sb = new StringBuilder();

         sb.AppendLine(string.Format(Resources.StrLocal.FmtServUtilsDebugTitle, this.GetType().Name));

         sb.Append(Resources.StrLocal.FixServUtilsDebugWhat);
         bool first = true;
         // Joins the enabled types with ", ". HashSet enumeration order is not guaranteed.
         foreach (LogTypeEnum lte in WhatTypesToAppend)
         {
            if (first)
            {
               sb.Append(lte);
               first = false;
            }
            else
               sb.Append(", ").Append(lte);
         };
         sb.AppendLine();

         sb.AppendLine(Resources.StrLocal.FixServUtilsDebugLoggers);
         lock (loggersLock)
            foreach (ILogger il in loggers)
               sb.AppendLine(il.ToDebugString());

         return sb.ToString();
      }
      #endregion
   }
}
