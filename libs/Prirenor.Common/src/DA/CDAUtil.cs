using System;
using Prirenor.DA.Defs;
using Prirenor.Settings;

namespace Prirenor.DA
{
    /// <summary>
    /// Facts about the environment the program runs in.
    /// </summary>
    public static class CDAUtil
    {
        #region Constants
        private const string ENVIRONMENT_TYPE_SETTING = "EnvironmentType";
        #endregion

        #region Methods
        /// <summary>
        /// The environment type named by the EnvironmentType setting; Production when it names none.
        /// </summary>
        public static EEnvironmentType GetEnvironmentType()
        {
            EEnvironmentType environmentType;
            return Enum.TryParse(CSettingsFactory.Settings[ENVIRONMENT_TYPE_SETTING], true, out environmentType)
                ? environmentType
                : EEnvironmentType.Production;
        }
        #endregion
    }
}
