/*
 * Abstract base for display entries, listing its subclasses with XmlInclude so XmlSerializer can
 * handle them through the base type.
 */
using System;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models
{
    [XmlInclude(typeof(DisplaySettingsPoint))]
    [XmlInclude(typeof(DeviceDisplayPoint))]
    [XmlInclude(typeof(GroupDisplayPoint))]
    [Serializable]
    public abstract class DisplayPoint
    {
        #region Constructors

        public DisplayPoint()
        {
        }

        #endregion //Constructors
    }
}
