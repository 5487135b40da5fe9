namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// The names of the subjects (program modules) shown to the user.
    /// </summary>
    public static class TurtleSubjectEnumHelper
    {
        #region Methods
        /// <summary>
        /// The module's name: the data logger module by its text, the others by their own name.
        /// </summary>
        public static string ToString(TurtleSubjectEnum subject)
        {
            return subject == TurtleSubjectEnum.VisionSwRSLogger ? Resources.StrLocal.FixDataloggerModule : subject.ToString();
        }
        #endregion
    }
}
