namespace PrireNor.Commons.Security
{
    /// <summary>
    /// Checks of input that comes from outside.
    /// </summary>
    public static class UtilSecurity
    {
        #region Constants
        private static readonly char[] COMMAND_CHARACTERS = { '&', '|', ';', '<', '>', '`', '$', '%', '^', '\r', '\n' };
        #endregion

        #region Methods
        /// <summary>
        /// Whether the arguments can be handed to a process without chaining, redirecting or
        /// expanding anything in a shell: false when they hold a command character.
        /// </summary>
        public static bool isSecureArgumentForProcess(string arguments)
        {
            return arguments != null && arguments.IndexOfAny(COMMAND_CHARACTERS) < 0;
        }
        #endregion
    }
}
