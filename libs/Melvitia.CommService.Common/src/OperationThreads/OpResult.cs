using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads
{
    /// <summary>
    /// What the service tells about an operation's ticket: its state, its progress while it
    /// runs, its response data once done and its error once failed.
    /// </summary>
    [DataContract]
    public class OpResult
    {
        #region Properties
        /// <summary>
        /// State of the operation.
        /// </summary>
        [DataMember]
        public OpStateEnum State { get; set; }

        /// <summary>
        /// Progress in percent, 100 once done.
        /// </summary>
        [DataMember]
        public int ProgressPercent { get; set; }

        /// <summary>
        /// Response data of a finished operation, null for one that returns none.
        /// </summary>
        [DataMember]
        public OpResponseData ResponseData { get; set; }

        /// <summary>
        /// The service's error of a failed operation.
        /// </summary>
        [DataMember]
        public string Error { get; set; }
        #endregion
    }
}
