namespace MelvitiaCloudCommLibrary.API.Models
{
    /// <summary>
    /// The body of a sign-in: the account's e-mail and password and the signing-in client.
    /// </summary>
    public class LoginModel : LoginCheckingModel
    {
        #region Properties

        /// <summary>
        /// The account's e-mail.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// The account's password.
        /// </summary>
        public string Password { get; set; }

        #endregion
    }
}
