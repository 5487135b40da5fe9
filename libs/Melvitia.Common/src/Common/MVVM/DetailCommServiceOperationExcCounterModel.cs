using Melvitia.Exceptions.Operation;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Common.MVVM
{
    /// <summary>
    /// Count of one kind of operation error, one row of the diagnostic view.
    /// </summary>
    public class DetailCommServiceOperationExcCounterModel : ModelBase
    {
        #region Variables
        private OperationErrorEnum excType;
        private uint count;
        #endregion

        #region Properties
        public OperationErrorEnum ExcType
        {
            get { return excType; }
            set { excType = value; OnPropertyChanged("ExcType"); }
        }

        public uint Count
        {
            get { return count; }
            set { count = value; OnPropertyChanged("Count"); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A new kind starts at zero.
        /// </summary>
        public DetailCommServiceOperationExcCounterModel(OperationErrorEnum excType)
        {
            ExcType = excType;
        }
        #endregion
    }
}
