namespace MelvitiaCloudCommLibrary.API.Models
{
    /// <summary>
    /// The program's client (its id and name) as the cloud keeps its sessions: sent on sign-out
    /// and with the still-alive call.
    /// </summary>
    public class LoginCheckingModel
    {
        #region Properties

        /// <summary>
        /// The id of this installation of the program.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// The name of the program as the cloud shows its sessions.
        /// </summary>
        public string ClientName { get; set; }

        #endregion
    }
}
