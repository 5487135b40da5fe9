/*
 * Runs one background loop that, about once a second, refreshes each device's connection time and
 * autodownload state and checks that each file still exists. On the first pass, every fifth pass
 * after it, or when NewDevice has been signalled, it also starts one thread per connection
 * interface to query device state. Devices whose connection matches an entry in the exclusion list
 * are left out of that query. The loop, the flags and the exclusion list are static and shared;
 * Start must run before anything happens, and Stop only lets the loop end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.ViewModels
{
    public static class ManagerDevice
    {
        /// <summary>
        /// The loop thread; it is never joined, and Stop does not wait for it.
        /// </summary>
        private static Thread thread;
        /// <summary>
        /// Loop flag read by Work on each pass and during each 50 ms sleep.
        /// </summary>
        private static bool working = false;
        /// <summary>
        /// Set from other threads to shorten the wait and force a state query; Work clears it after
        /// each wait.
        /// </summary>
        private static bool newDevice;

        /// <summary>
        /// Devices whose connection interface is excluded from state queries; guarded by the lock
        /// object below.
        /// </summary>
        private static List<DeviceViewModel> listOfNotStartGetStateByConnId = new List<DeviceViewModel>();
        private static object listOfNotStartGetStateByConnIdLocker = new object();
        /// <summary>
        /// Does nothing while already working; the thread is a background one, so it does not keep
        /// the process alive.
        /// </summary>
        public static void Start()
        {
            if (!working)
            {
                thread = new Thread(Work);
                working = true;
                thread.IsBackground = true;
                thread.Name = "DeviceManager";
                thread.Start();
            }
        }
        /// <summary>
        /// Only clears the flag; the loop exits at its next check, within about 50 ms if it is
        /// waiting.
        /// </summary>
        public static void Stop()
        {
            if (working)
            {
                working = false;
            }
        }
        public static void NewDevice()
        {
            newDevice = true;
        }

        private static void Work(object obj)
        {
            DateTime start = DateTime.MinValue;
            // Query period in passes: with count starting at 0, passes 0, 5, 10 and so on query
            // device state.
            int c = 5;
            uint count = 0;
            while (working)
            {

                if (ManageDeviceViewModelContainer.IsInstance)
                {
                    //update all Device conn lasttime
                    foreach (var device in ManageDeviceViewModelContainer.Instance.Devices.GetDevices())
                    {
                        device.RefreshConnectionTime();
                        device.RefreshAutodownloadState();
                    }

                    //update all Files is exist
                    foreach (var file in ManageDeviceViewModelContainer.Instance.Files.GetFiles())
                    {
                        file.CheckIsExist();
                    }

                    // The flag is cleared after the wait, so a signal that arrives after this
                    // check only shortens the wait.
                    if (newDevice || count % c == 0)
                    {
                        lock (listOfNotStartGetStateByConnIdLocker)
                        {
                            // One group per connection interface, so each interface gets its own
                            // query thread.
                            foreach (var item in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(d => !listOfNotStartGetStateByConnId.Exists(a => a.CommunicationIdent.ConnIdent.EqualsIntf(d.CommunicationIdent.ConnIdent))).GroupBy(d => d.CommunicationIdent.ConnIdent).Select(n => new { n.Key, Zbytek = n }))
                            {
                                Thread thread = new Thread(() =>
                                {
                                    // Sorting on IsConnect == false puts connected devices first,
                                    // because false orders before true.
                                    foreach (var device in item.Zbytek.OrderBy(d => d.IsConnect == false))
                                    {
                                        // Skipped only when the device is both controlled and
                                        // forced disconnected.
                                        if (!device.IsControlledConnection || !device.IsForcedDisconnected)
                                            device.GetDeviceState();
                                        int t = 0;
                                        // Polls every 10 ms up to 100 times, so one device can
                                        // hold its interface thread for about 1 s.
                                        while (device.IsGettingDeviceState && (t * 10) < 1000)
                                        {
                                            t++;
                                            Thread.Sleep(10);
                                        }
                                        // The first connected device ends the walk, so the other
                                        // devices on that interface are not queried.
                                        if (device.IsConnect)
                                        {
                                            break;
                                        }
                                    }
                                }) { IsBackground = true, Name = "GettingDeviceStateOnInterfaceBackgroundThread" };
                                thread.Start();
                            }
                        }
                    }
                }

                // The first pass skips this wait because start is MinValue; later passes wait
                // until about 1 s after the previous wait ended.
                while ((DateTime.Now - start).TotalMilliseconds < 1000 && !newDevice && working)
                {
                    Thread.Sleep(50);
                }
                newDevice = false;

                start = DateTime.Now;
                count++;
            }
        }

        public static void AddDeviceVMForNotGetDevStates(DeviceViewModel dev)
        {
            lock (listOfNotStartGetStateByConnIdLocker)
            {
                if (!listOfNotStartGetStateByConnId.Contains(dev))
                {
                    listOfNotStartGetStateByConnId.Add(dev);
                }
            }
        }
        public static void RemoveDeviceVMForNotGetDevStates(DeviceViewModel dev)
        {
            lock (listOfNotStartGetStateByConnIdLocker)
            {
                if (listOfNotStartGetStateByConnId.Contains(dev))
                {
                    listOfNotStartGetStateByConnId.Remove(dev);
                }
            }
        }
        public static bool ConnOfDeviceVMIsInListOfNotStartGetState(DeviceViewModel dev)
        {
            bool retVal = false;

            lock (listOfNotStartGetStateByConnIdLocker)
            {
                // Matches by connection interface, not by instance, unlike Add and Remove, which
                // compare the device itself.
                retVal = listOfNotStartGetStateByConnId.Exists(a => a.CommunicationIdent.ConnIdent.EqualsIntf(dev.CommunicationIdent.ConnIdent));
            }

            return retVal;
        }
    }
}
