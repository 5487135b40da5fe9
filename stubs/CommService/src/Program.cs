// Stand-in for the communication service: the console program that starts it.
using System;
using System.Configuration;
using System.IO;

namespace Melvitia.CommService.Stub
{
    /// <summary>
    /// Starts the stand-in service: CommService.exe [address]. The address defaults to the one in
    /// App.config; the devices come from the devices file that App.config names, beside the
    /// program.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Hosts the service until Enter is pressed.
        /// </summary>
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Address"];
            string devicesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DevicesFile"]);
            int stepMilliseconds = int.Parse(ConfigurationManager.AppSettings["StepMilliseconds"]);
            using (new CommServiceHost(address, SimulatedDevice.LoadDevicesFile(devicesFile), stepMilliseconds))
            {
                Console.WriteLine("Stand-in communication service at " + address + " with the devices of " + devicesFile + ". Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
