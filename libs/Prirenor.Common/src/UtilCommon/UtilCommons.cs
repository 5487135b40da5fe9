using System.Collections.Generic;
using Prirenor.BusinessEntities.Mapping;

namespace Prirenor.UtilCommon
{
    /// <summary>
    /// Common helpers.
    /// </summary>
    public static class UtilCommons
    {
        #region Methods
        /// <summary>
        /// A new annotation of the name holding the values.
        /// </summary>
        public static Annotation GenerateAnnotation(string name, Dictionary<string, string> values)
        {
            var annotation = new Annotation { Name = name };
            annotation.AddToAnnotation(values);
            return annotation;
        }
        #endregion
    }
}
