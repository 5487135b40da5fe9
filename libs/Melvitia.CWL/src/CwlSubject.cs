namespace Melvitia.CWL
{
    /// <summary>
    /// One activated subject (program module): the licence key it was activated with and the
    /// activation key the registration server gave for it.
    /// </summary>
    public class CwlSubject
    {
        #region Properties
        /// <summary>
        /// The subject's number.
        /// </summary>
        public byte Subject { get; set; }

        /// <summary>
        /// The 10-character licence key.
        /// </summary>
        public string LicKey { get; set; }

        /// <summary>
        /// The activation key issued by the registration server.
        /// </summary>
        public string ActivationKey { get; set; }
        #endregion
    }
}
