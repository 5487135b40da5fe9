using MelvitiaCloudCommLibrary.API.Common;

namespace Melvitia.Turtle.Main.Models.Managers.MelvitiaCloudManager
{
    /// <summary>
    /// The result of a call of the cloud manager: done, or why not.
    /// </summary>
    public abstract class CloudResultModel
    {
        #region Properties

        /// <summary>
        /// The call was done.
        /// </summary>
        public bool IsDone { get; set; }

        /// <summary>
        /// Why the call was not done, for the user.
        /// </summary>
        public string FailReason { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The call was answered other than OK: the reason is failReason, or, where that is empty,
        /// the answer's status and text.
        /// </summary>
        public void SetFailReason(string failReason, ApiItem apiItem)
        {
            IsDone = false;
            if (!string.IsNullOrEmpty(failReason) || apiItem?.Response == null)
                FailReason = failReason;
            else
                FailReason = $"{(int)apiItem.Response.Status} {apiItem.Response.Status}: {apiItem.Response.Data}";
        }

        #endregion
    }
}
