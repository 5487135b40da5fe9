namespace Prirenor.Interfaces.Licensing.Model
{
    /// <summary>
    /// The answer to a licence request.
    /// </summary>
    public class Response
    {
        #region Properties
        /// <summary>
        /// What the answer says.
        /// </summary>
        public ResponseType ResponseType { get; set; }

        /// <summary>
        /// The server's message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The activation key, when the answer carries one.
        /// </summary>
        public string ActivationKey { get; set; }
        #endregion
    }
}
