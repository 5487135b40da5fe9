/*
 * Settings for a file sink: a path with folder macros and an erase-on-start flag.
 */
namespace Melvitia.ServiceUtils
{
   [System.Serializable]
   public class FileLoggerCfg : LoggerCfg
   {
      public string Filename {get; set;}
      public bool EraseExistingOnServiceStart {get; set;}
   }
}
