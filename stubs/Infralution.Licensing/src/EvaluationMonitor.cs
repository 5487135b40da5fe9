// Stand-in for the commercial licensing library that 001_PrireNor calls (not served by NuGet):
// keeps the first and last use dates of a product, to tell its trial period and a clock set back.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Infralution.Licensing
{
    /// <summary>
    /// The first and last use dates of a product, kept in a file of the user's local application
    /// data; the last use date moves on with each start.
    /// </summary>
    public class EvaluationMonitor
    {
        #region Constructors
        /// <summary>
        /// Reads the dates of the product of the password and records this use.
        /// </summary>
        public EvaluationMonitor(string productPassword)
        {
            string file = DataFile(productPassword);
            DateTime now = DateTime.Now;
            FirstUseDate = now;
            LastUseDate = now;

            if (File.Exists(file))
            {
                string[] dates = File.ReadAllLines(file);
                FirstUseDate = DateTime.Parse(dates[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                DateTime lastUse = DateTime.Parse(dates[1], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                // A clock behind the last use has been set back.
                Invalid = now < lastUse;
                if (Invalid)
                    LastUseDate = lastUse;
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
            }
            File.WriteAllLines(file, new[] { FirstUseDate.ToString("o"), LastUseDate.ToString("o") });
        }
        #endregion

        #region Properties
        /// <summary>
        /// When the product was first used.
        /// </summary>
        public DateTime FirstUseDate { get; }

        /// <summary>
        /// When the product was last used.
        /// </summary>
        public DateTime LastUseDate { get; }

        /// <summary>
        /// Whether the clock has been set back behind the last use.
        /// </summary>
        public bool Invalid { get; }
        #endregion

        #region Methods
        private static string DataFile(string productPassword)
        {
            using (SHA256 sha = SHA256.Create())
            {
                string name = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(productPassword))).Replace("-", "");
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EvaluationMonitor", name + ".txt");
            }
        }
        #endregion
    }
}
