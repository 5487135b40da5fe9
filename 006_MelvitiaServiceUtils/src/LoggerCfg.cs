/*
 * Empty base for sink settings. XmlInclude lets XmlSerializer read both listed derived types.
 */
using System.Xml.Serialization;

namespace Melvitia.ServiceUtils
{
   [System.Serializable]
   [XmlInclude (typeof (EventLogLoggerCfg))]
   [XmlInclude (typeof (FileLoggerCfg))]
   public class LoggerCfg
   {
   }
}
