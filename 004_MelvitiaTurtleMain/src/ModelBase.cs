/*
 * Adds ICloneable to the shared model base; Clone is a shallow MemberwiseClone, so reference
 * members stay shared.
 */
using System;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main
{
    public abstract class ModelBase : Melvitia.GUICompoment.MVVMCommon.ModelBase, ICloneable
    {
        #region Methods
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
