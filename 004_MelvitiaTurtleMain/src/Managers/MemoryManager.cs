/*
 * Frees the memory of idle file view models. Callers register one with SetFileVMToRelease, refresh
 * its timestamp while it is in use and unregister it with RemoveFileVMFromReleasing. Registering
 * starts a background thread when none is running. That thread loops about every 10 ms, calls
 * ReleaseMemory on view models idle for more than five minutes and, under memory pressure, on the
 * oldest one. It stops once the dictionary is empty. All dictionary access goes through
 * lockerFileVMs.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Microsoft.VisualBasic.Devices;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Turtle.Main.Managers
{
	public static class MemoryManager
	{
		private const int NUMBER_OF_MINUTES_TO_RELEASE = 5;
		private static Boolean working = false;
		private static Object lockerFileVMs = new Object();
		private static Dictionary<FileViewModel, DateTime> fileViewModels = new Dictionary<FileViewModel, DateTime>();
		private const int NUMBER_OF_MB_REMAINING_TO_RELEASE = 300;
		private const int NUMBER_OF_MB_APP_SIZE_TO_RELEASE = 1000;
		private static Thread thread;

		#region Public

		public static void SetFileVMToRelease(FileViewModel fileViewModel)
		{
			lock (lockerFileVMs)
			{
			//Check if he is not already there.
			if (!fileViewModels.ContainsKey(fileViewModel))
			{
				fileViewModels.Add(fileViewModel, DateTime.Now);

				//Check if working.
				if (!working)
				{
					thread = new Thread(MemoryManage);
					working = true;
					thread.IsBackground = true;
					thread.Name = "MemoryManager";
					thread.Start();
				}
			}
			else { RefreshTimeFileVMInMemory(fileViewModel); }
			}
		}

		public static void RefreshTimeFileVMInMemory(FileViewModel fileViewModel)
		{
			lock (lockerFileVMs)
			{
				if (fileViewModels.ContainsKey(fileViewModel))
				{
					fileViewModels[fileViewModel] = DateTime.Now;
				}
			}
		}

		public static void RemoveFileVMFromReleasing(FileViewModel fileViewModel)
		{
			lock (lockerFileVMs)
			{
				if (fileViewModels.ContainsKey(fileViewModel))
				{
					fileViewModels.Remove(fileViewModel);
				}
			}
		}

		#endregion Public

		private static void MemoryManage(object obj)
		{
			while (working)
			{
				Thread.Sleep(10);
				List<FileViewModel> fileViewModelsRemove = new List<FileViewModel>();

				lock (lockerFileVMs)
				{
					ComputerInfo computerInfo = new ComputerInfo();
					UInt64 avalarage = computerInfo.AvailablePhysicalMemory;
					UInt64 totalMemory = (UInt64)GC.GetTotalMemory(false);
					// Pressure means less than 300,000,000 bytes of free physical memory or more
					// than 1,000,000,000 bytes on the managed heap; each pass then releases only
					// the view model with the oldest timestamp.
					if (avalarage < NUMBER_OF_MB_REMAINING_TO_RELEASE * 1000000 || totalMemory > NUMBER_OF_MB_APP_SIZE_TO_RELEASE * 1000000)
					{
						if (fileViewModels.Count > 0)
						{
							KeyValuePair<FileViewModel, DateTime> file = fileViewModels.OrderBy(f => f.Value).First();
							fileViewModelsRemove.Add(file.Key);
						}
					}

					foreach (FileViewModel fileViewModel in fileViewModels.Keys)
					{
						// Example: a view model registered at time t and refreshed at t plus 3
						// minutes is released on the first pass after t plus 8 minutes.
						if (DateTime.Now - fileViewModels[fileViewModel] > new TimeSpan(0, NUMBER_OF_MINUTES_TO_RELEASE, 0))
						{
							if (!fileViewModelsRemove.Contains(fileViewModel)) { fileViewModelsRemove.Add(fileViewModel); }
						}

					}
				}

				lock (lockerFileVMs)
				{
					foreach (FileViewModel fileViewModel in fileViewModelsRemove)
					{
						// ReleaseMemory runs while the lock is held, so register, refresh and
						// remove calls from other threads wait until it returns.
						fileViewModel.ReleaseMemory();

						fileViewModels.Remove(fileViewModel);
					}
				}

				lock(lockerFileVMs)
				{
					if(fileViewModels.Count == 0)
					{
						// Once working is false the loop exits and the thread ends; the next new
						// registration starts a fresh thread.
						working = false;
					}
				}
			}
		}
	}
}
