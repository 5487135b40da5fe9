/*
 * Writes program logs to Log.txt in the data folder through one lazily created, shared instance.
 * The log level follows the program settings, and AppendWithMemSize prefixes messages with
 * memory-use figures.
 */
using System;
using Melvitia.ServiceUtils;
using Melvitia.VisionCommon;
using System.IO;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// Logger for main
    /// </summary>
    public  class FileLog : Log
    {
        #region Variables
        /// <summary>
        /// Same double-checked singleton pattern as EventLog.
        /// </summary>
        private static volatile FileLog instance;
        private static object oLock = new object();

        private object lockerMem = new object();
        /// <summary>
        /// Managed-heap size at the last AppendWithMemSize call, first set when the type loads. It
        /// is static, so each difference covers the time since the previous call from any thread.
        /// </summary>
        private static long bytes = GC.GetTotalMemory(false);
        #endregion

        //__________________________________________________________
        #region Properties
        public static FileLog Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                            instance = new FileLog();
                    }
                }
                return instance;
            }
        }
        #endregion

        //__________________________________________________________
        #region Constructors
        public FileLog() :
            base()
        {
            LogTypeUserEnum logTypeEnum = LogTypeUserEnum.all;
            // If the program settings are not loaded yet when the log is first built, everything
            // is logged; SetLogType can change the level later.
            if(ProgramSettingsContainer.ProgramSettings != null) 
            {
                logTypeEnum = ProgramSettingsContainer.ProgramSettings.LogType;
            }
            SetLogType(logTypeEnum);
            AddLogger(new FileLogger(Path.Combine(TurtleConsts.Instance.DefaultDataFolder, "Log.txt"),
                    (ushort)10));
        }
        #endregion

        //__________________________________________________________
        #region Methods
        public void Append(LogTypeEnum type, string msg)
        {
            Instance.InternalAppend(type, msg);
        }

        public void AppendWithMemSize(LogTypeEnum type, string text, bool isEnd = false)
        {
            lock (lockerMem)
            {
                long oldMem = bytes;
                bytes = GC.GetTotalMemory(false);
                // Sizes are divided by 1,000,000 with integer truncation: going from 52,400,000 to
                // 60,900,000 bytes logs 52, 60 and 8 MB. The lock keeps the read and the update of
                // bytes together.
                long diff = bytes - oldMem;

                Append(type, string.Format("{3}: Old memory size: {0,7} MB, new memory size: {1,7} MB, different{2,7} MB {4}",
                                            oldMem / 1000000,
                                            bytes / 1000000,
                                            diff / 1000000,
                                            text, 
                                            (isEnd) ? Environment.NewLine + "--------------------------------------------------------------------------------------------"  : ""));
            }
        }
        
        public static string DeviceViewModelToLogString(DeviceViewModel deviceVM)
        {
            if (deviceVM == null)
                return Resources.StrLocal.FixMainLoggingDeviceViewModelNull2;

            return string.Format(Resources.StrLocal.FmtMainLoggingDeviceType, deviceVM.Type, deviceVM.Desc);
        }

        internal void SetLogType(LogTypeUserEnum logTypeUserEnum)
        {
            // basic maps to LOG_STANDARD, all to LOG_EVERYTHING, and any other value to
            // LOG_NOTHING.
            if (logTypeUserEnum == LogTypeUserEnum.basic)
                WhatTypesToAppend = LOG_STANDARD;
            else if (logTypeUserEnum == LogTypeUserEnum.all)
                WhatTypesToAppend = LOG_EVERYTHING;
            else
                WhatTypesToAppend = LOG_NOTHING;
        }
        #endregion
    }
}
