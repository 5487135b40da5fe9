namespace Melvitia.Turtle.Main.Models.Managers.MelvitiaCloudManager
{
    /// <summary>
    /// The result of sending a configuration to the cloud.
    /// </summary>
    public class SendDataResultModel : CloudResultModel
    {
        #region Properties

        /// <summary>
        /// Sent as the program itself (not signed in) rather than with the user's sign-in.
        /// </summary>
        public bool SendLikeVision { get; set; }

        /// <summary>
        /// The token under which the cloud holds the configuration until it is confirmed.
        /// </summary>
        public string ConfToken { get; set; }

        #endregion
    }
}
