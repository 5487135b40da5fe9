using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Common.MVVM
{
    /// <summary>
    /// Counter of one family of errors, shown on the diagnostic view.
    /// </summary>
    public abstract class ExceptionCounterModel : ModelBase
    {
        #region Properties
        public ExcTypeEnum ExcType { get; }

        /// <summary>
        /// How many errors of the family have come; the derived models add up their kinds.
        /// </summary>
        public abstract uint Count { get; }
        #endregion

        #region Constructors
        protected ExceptionCounterModel()
        {
        }

        protected ExceptionCounterModel(ExcTypeEnum excType)
        {
            ExcType = excType;
        }
        #endregion
    }
}
