using System;
using Melvitia.Utils.ConvertUtils;

namespace Melvitia.Utils
{
    /// <summary>
    /// A measured value with its state.
    /// </summary>
    public abstract class FloatAndState
    {
        #region Properties
        public float Value { get; protected set; }
        public FloatStateEnum State { get; protected set; }
        #endregion
    }

    /// <summary>
    /// A value given by the program, or read as four bytes of a device's data.
    /// </summary>
    public class FloatAndStateCommon : FloatAndState
    {
        #region Constructors
        public FloatAndStateCommon(float value, FloatStateEnum state)
        {
            Value = value;
            State = state;
        }

        /// <summary>
        /// The single at the offset; a NaN or an infinity is a value in error.
        /// </summary>
        public FloatAndStateCommon(byte[] data, int offset)
        {
            Value = BitConverter.ToSingle(data, offset);
            State = float.IsNaN(Value) || float.IsInfinity(Value) ? FloatStateEnum.ERROR : FloatStateEnum.OK;
        }
        #endregion
    }
}
