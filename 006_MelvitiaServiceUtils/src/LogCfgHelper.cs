/*
 * Applies a deserialized LogCfg to a Log. It replaces the type filter if one is given, removes all
 * current sinks, and creates an EventLogLogger or FileLogger for each configured entry. A null
 * configuration instead adds one event log sink for the default source and leaves the existing
 * sinks and the filter in place.
 */
using System;
using System.IO;

namespace Melvitia.ServiceUtils
{
   public static class LogCfgHelper
   {
      public static void ApplyConfToLog (LogCfg logCfg, Log log, string defaultEventLogSource)
      {
         if (logCfg == null)
         {
            log.AddLogger (new EventLogLogger (EventLogHelper.CreateEventLogForSource (defaultEventLogSource)));
            return;
         }

         //Applies what types to append
         if (logCfg.WhatTypesToAppend != null)
            log.WhatTypesToAppend = logCfg.WhatTypesToAppend;

         //applies loggers
         log.ClearLoggers ();
         // Entries of any other LoggerCfg type are skipped. Because the sinks were cleared first,
         // a throw part-way leaves only the sinks added so far.
         foreach (LoggerCfg loggerCfg in logCfg.Loggers)
         {
            if (loggerCfg is EventLogLoggerCfg)
            {
               var eventLogLoggerCfg = (EventLogLoggerCfg)loggerCfg;

               // An empty Source is accepted only when UseDefaultSource is set.
               if (!eventLogLoggerCfg.UseDefaultSource && eventLogLoggerCfg.Source == "")
                  throw new InvalidOperationException ("Reading log configuration failed.");

               if (eventLogLoggerCfg.UseDefaultSource)
               {
                  log.AddLogger (new EventLogLogger(EventLogHelper.CreateEventLogForSource (defaultEventLogSource)));
               }
               else
               {
                  log.AddLogger (new EventLogLogger(EventLogHelper.CreateEventLogForSource (eventLogLoggerCfg.Source)));
               }
            }
            else
            if (loggerCfg is FileLoggerCfg)
            {
               var fileLoggerCfg = (FileLoggerCfg)loggerCfg;

               //change macros by real paths
               string filename = fileLoggerCfg.Filename;

               // Macros are replaced with ordinal, case-sensitive matching. For example,
               // "%MyDocuments%\svc.log" becomes the Personal folder path followed by "\svc.log".
               filename = filename.Replace (Constants.StrConst.FixCommonApplicationData , Environment.GetFolderPath (Environment.SpecialFolder.CommonApplicationData));
               filename = filename.Replace (Constants.StrConst.FixCommonDesktopDirectory, Environment.GetFolderPath (Environment.SpecialFolder.CommonDesktopDirectory));
               filename = filename.Replace (Constants.StrConst.FixCommonDocuments       , Environment.GetFolderPath (Environment.SpecialFolder.CommonDocuments));
               filename = filename.Replace (Constants.StrConst.FixDesktopDirectory      , Environment.GetFolderPath (Environment.SpecialFolder.DesktopDirectory));
               filename = filename.Replace (Constants.StrConst.FixMyDocuments           , Environment.GetFolderPath (Environment.SpecialFolder.Personal));

               // File sinks built from configuration have no size cap.
               log.AddLogger (new FileLogger (filename));

               // Deleting after registering works because FileLogger reopens the file on each
               // append.
               if (fileLoggerCfg.EraseExistingOnServiceStart && File.Exists(filename))
               {
                  File.Delete(filename);
               }
            }
         }
      }
   }
}
