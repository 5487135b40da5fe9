// Stand-in for the cloud API server: runs CloudServerHost until Enter is pressed.
using System;
using System.IO;

namespace CloudServer
{
    /// <summary>
    /// Starts the cloud server stand-in: CloudServer.exe [port], with the accounts of accounts.txt
    /// beside it.
    /// </summary>
    public static class Program
    {
        #region Methods
        /// <summary>
        /// Listens on the given port (a free one when none is given) until Enter is pressed.
        /// </summary>
        public static void Main(string[] args)
        {
            string accounts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.txt");
            using (var host = new CloudServerHost(args.Length > 0 ? int.Parse(args[0]) : 0, accounts))
            {
                Console.WriteLine("Cloud server stand-in at " + host.Url + " with the accounts of " + accounts);
                Console.ReadLine();
            }
        }
        #endregion
    }
}
