namespace Melvitia.CWL
{
    /// <summary>
    /// The pattern file's content: part of the encrypted signature of the activation file.
    /// </summary>
    public class PatternConfig
    {
        #region Properties
        public string Pattern { get; set; }
        #endregion
    }
}
