namespace Melvitia.Types.Companies
{
    /// <summary>
    /// Who holds the copyright of the program and where to find them on the web.
    /// </summary>
    public class ParamsCopyright
    {
        #region Properties
        /// <summary>
        /// The company name shown as the copyright holder.
        /// </summary>
        public string Who { get; }

        /// <summary>
        /// The company's web address, without the scheme.
        /// </summary>
        public string WebAddress { get; }
        #endregion

        #region Constructors
        public ParamsCopyright(string who, string webAddress)
        {
            Who = who;
            WebAddress = webAddress;
        }
        #endregion
    }
}
