// Stand-in for the licence servers: runs LicenceServerHost until Enter is pressed.
using System;

namespace LicenceServer
{
    /// <summary>
    /// Starts the licence server stand-in: LicenceServer.exe [port].
    /// </summary>
    public static class Program
    {
        #region Methods
        /// <summary>
        /// Listens on the given port (a free one when none is given) until Enter is pressed.
        /// </summary>
        public static void Main(string[] args)
        {
            using (var host = new LicenceServerHost(args.Length > 0 ? int.Parse(args[0]) : 0))
            {
                Console.WriteLine("Licence server stand-in refusing every request at " + host.Url);
                Console.ReadLine();
            }
        }
        #endregion
    }
}
