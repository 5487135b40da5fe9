/*
 * Settings for an event log sink: default source or a named source.
 */
namespace Melvitia.ServiceUtils
{
   [System.Serializable]
   public class EventLogLoggerCfg : LoggerCfg
   {
      public bool UseDefaultSource {get; set;}
      public string Source {get; set;}
   }
}
