namespace Vision.Util.String
{
    /// <summary>
    /// String functions in the manner of Visual Basic's.
    /// </summary>
    public abstract class CString
    {
        #region Methods
        /// <summary>
        /// The 1-based position of the last occurrence of find in the string; 0 when it does not occur.
        /// </summary>
        public static int InStrRev(string str, string find)
        {
            return str.LastIndexOf(find, System.StringComparison.Ordinal) + 1;
        }

        /// <summary>
        /// At most length characters of the string from the 0-based start.
        /// </summary>
        public static string Mid(string str, int start, int length)
        {
            return str.Substring(start, System.Math.Min(length, str.Length - start));
        }
        #endregion
    }
}
