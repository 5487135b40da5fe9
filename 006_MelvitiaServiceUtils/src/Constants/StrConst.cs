/*
 * Constant strings shared by the service utilities. They hold separators, the folder macros that
 * LogCfgHelper expands in log file names, the name used for the rotated file log, a timestamp
 * pattern, message and format texts, and four spellings of each command-line switch that
 * ServiceHelper recognises.
 */
namespace Melvitia.ServiceUtils.Constants
{
   public static class StrConst
   {
      public const string FixColon                                 = ":";
      public const string FixCommaSpace                            = ", ";
      /// <summary>
      /// Tokens that LogCfgHelper replaces with special-folder paths in a configured log file name.
      /// string.Replace matches them exactly and case-sensitively.
      /// </summary>
      public const string FixCommonApplicationData                 = "%CommonApplicationData%";
      public const string FixCommonDesktopDirectory                = "%CommonDesktopDirectory%";
      public const string FixCommonDocuments                       = "%CommonDocuments%";
      /// <summary>
      /// This 21-character pattern is the same as the local constant in Log.FormatWithDatetime,
      /// which pads the timestamp to 23 columns.
      /// </summary>
      public const string FixDateFormat                            = "yy-MM-dd HH:mm:ss:fff";
      public const string FixDesktopDirectory                      = "%DesktopDirectory%";
      public const string FixDoubleSpace                           = "  ";
      public const string FixEmpty                                 = "";
      public const string FixExceptionEventLogIsNull               = "eventLog";
      public const string FixExceptionReadingLogConfig             = "Reading log configuration failed.";
      public const string FixExceptionUnknownLogType               = "EventLogLogger.Append: Unknown LogTypeEnum value.";
      public const string FixMyDocuments                           = "%MyDocuments%";
      public const string FixSpace                                 = " ";
      /// <summary>
      /// FileLogger passes this to Path.ChangeExtension, so "svc.log" is rotated to "svc.Temp.txt".
      /// </summary>
      public const string FixTempFileName                          = "Temp.txt";
      public const string FmtBuildDate1                            = "{0}{1}{2}";
      public const string FmtBuildDate2                            = "{0}{1}";
      public const string FmtBuildText                             = "{0:x2}{1}";
      public const string FmtDecodingFailed                        = "Log.InternalAppendData: Decoder was assigned but decoding failed: {0}";
      /// <summary>
      /// ServiceHelper compares the concatenated command-line arguments against each group of four
      /// spellings with ordinal, case-sensitive Equals.
      /// </summary>
      public const string FixCreateEventLogParam1                  = "--createEventLog";
      public const string FixCreateEventLogParam2                  = "-createEventLog";
      public const string FixCreateEventLogParam3                  = "-cel";
      public const string FixCreateEventLogParam4                  = "/cel";
      public const string FixDeleteEventLogParam1                  = "--deleteEventLog";
      public const string FixDeleteEventLogParam2                  = "-deleteEventLog";
      public const string FixDeleteEventLogParam3                  = "-del";
      public const string FixDeleteEventLogParam4                  = "/del";
      public const string FixInstallParam1                         = "--install";
      public const string FixInstallParam2                         = "-install";
      public const string FixInstallParam3                         = "-i";
      public const string FixInstallParam4                         = "/i";
      /// <summary>
      /// FixUninstallParam4 has the same value. ServiceHelper passes FixUninstallParam4 to the
      /// installer as its uninstall switch.
      /// </summary>
      public const string FixUninstallParam                        = "/u";
      public const string FixUninstallParam1                       = "--uninstall";
      public const string FixUninstallParam2                       = "-uninstall";
      public const string FixUninstallParam3                       = "-u";
      public const string FixUninstallParam4                       = "/u";
   }
}
