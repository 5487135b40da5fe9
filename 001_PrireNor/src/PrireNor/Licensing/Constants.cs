/*
 * Shared licensing values: the password for the evaluation monitor, the trial and user license
 * file paths under the common application data folder, and the user counts that CLicenseManager
 * reads.
 */
using System;
using System.IO;

namespace PrireNor.Licensing
{
    public class Constants
    {
        [Obsolete("The unlock trial is no longer used in prirenor")]
        public const string Pw = " ";

        [Obsolete("The unlock trial is no longer used in prirenor")] 
        public static readonly string TrialFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"PrireNor\trialStd.lic");

        public static readonly string UsersFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"PrireNor\usersStd.lic");

        /// <summary>
        /// Used as the user count for trial keys and for the evaluation fallback license.
        /// </summary>
        public const int InitialUsers = 20;
        [Obsolete("The maximum number of licensed users is controlled now by licensing.example")]
        public const int MaxUsers = Int32.MaxValue;
    }
}
