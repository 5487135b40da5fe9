/*
 * Checks the service log: the file logger's type filter, line layout and rotation, and building
 * loggers from an XML-serialised LogCfg. Each test instance gets its own temporary folder, which
 * Dispose removes with its contents, so log files from one test never meet another's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Melvitia.ServiceUtils;
using Xunit;

namespace MelvitiaTurtle.Tests.ServiceUtils
{
    public class LogTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "LogTests" + Guid.NewGuid().ToString("N"));

        public LogTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Exposes the protected InternalAppend so that the tests can write entries directly.
        /// </summary>
        private class TestLog : Log
        {
            public void Append(LogTypeEnum type, string msg)
            {
                InternalAppend(type, msg);
            }
        }

        [Fact]
        public void FileLoggerWritesWhatTheFilterLetsThroughAndRotatesAtItsLimit()
        {
            var fileName = Path.Combine(folder, "svc.log");
            var log = new TestLog();
            log.AddLogger(new FileLogger(fileName, 1));

            // The default filter passes INFO, Error and WARN but not VERBOSE or NONSENSE.
            log.Append(LogTypeEnum.INFO, "first");
            log.Append(LogTypeEnum.VERBOSE, "hidden");
            log.Append(LogTypeEnum.Error, "second" + Environment.NewLine + "more");
            log.Append(LogTypeEnum.NONSENSE, "hidden too");

            var lines = File.ReadAllLines(fileName);
            Assert.Equal(3, lines.Length);
            Assert.EndsWith("INFO         first", lines[0]);
            Assert.EndsWith(" second", lines[1]);
            // A multi-line message is written one line per part, with each later part indented by
            // 36 spaces.
            Assert.Equal(new string(' ', 36) + "more", lines[2]);

            // The next append moves the 1,000,000-byte file whole to svc.Temp.txt and starts the
            // log anew with only the new entry.
            File.WriteAllText(fileName, new string('x', 1000000));
            log.Append(LogTypeEnum.WARN, "after rotation");

            Assert.Single(File.ReadAllLines(fileName));
            Assert.Equal(1000000, new FileInfo(Path.Combine(folder, "svc.Temp.txt")).Length);
        }

        [Fact]
        public void LogCfgReadBackFromXmlGivesTheLoggersItDescribes()
        {
            var fileName = Path.Combine(folder, "cfg.log");
            File.WriteAllText(fileName, "old entry\r\n");
            var cfg = new LogCfg
            {
                WhatTypesToAppend = new HashSet<LogTypeEnum> { LogTypeEnum.VERBOSE },
                Loggers = new List<LoggerCfg> { new FileLoggerCfg { Filename = fileName, EraseExistingOnServiceStart = true } },
            };
            var serializer = new XmlSerializer(typeof(LogCfg));
            var xml = new StringWriter();
            serializer.Serialize(xml, cfg);
            // The XmlSerializer round trip shows that the configuration, including the derived
            // logger type in the list, survives serialisation.
            var readBack = (LogCfg)serializer.Deserialize(new StringReader(xml.ToString()));

            var log = new TestLog();
            // Applying the configuration erases the old content and sets a VERBOSE-only filter, so
            // only the kept entry reaches the file, and the log's debug string names the file.
            LogCfgHelper.ApplyConfToLog(readBack, log, "unused");
            log.Append(LogTypeEnum.INFO, "filtered out");
            log.Append(LogTypeEnum.VERBOSE, "kept");

            Assert.Single(File.ReadAllLines(fileName));
            Assert.EndsWith("kept", File.ReadAllText(fileName).TrimEnd());
            Assert.Contains("cfg.log", log.ToDebugString());

            // A configuration without a type filter keeps the log's own.
            readBack.WhatTypesToAppend = null;
            LogCfgHelper.ApplyConfToLog(readBack, log, "unused");
            log.Append(LogTypeEnum.VERBOSE, "kept again");
            Assert.EndsWith("kept again", File.ReadAllText(fileName).TrimEnd());
        }

        [Fact]
        public void LogCfgWithAnEmptyEventLogSourceIsRefused()
        {
            var cfg = new LogCfg
            {
                WhatTypesToAppend = Log.LOG_STANDARD,
                Loggers = new List<LoggerCfg> { new EventLogLoggerCfg { UseDefaultSource = false, Source = "" } },
            };

            // An EventLogLoggerCfg that opts out of the default source but gives an empty one is
            // refused with InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => LogCfgHelper.ApplyConfToLog(cfg, new TestLog(), "unused"));
        }
    }
}
