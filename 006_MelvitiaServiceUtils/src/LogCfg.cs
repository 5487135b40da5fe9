/*
 * Serializable log settings: which types to append and which sinks LogCfgHelper builds.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melvitia.ServiceUtils
{
   [System.Serializable]
   public class LogCfg
   {
      public HashSet <LogTypeEnum> WhatTypesToAppend {get; set;}
      public List <LoggerCfg> Loggers {get; set;}
   }
}
