using System.Collections.Generic;

namespace Prirenor.BusinessEntities.Mapping
{
    /// <summary>
    /// Named values attached to a node of a mapping tree.
    /// </summary>
    public class Annotation
    {
        #region Properties
        /// <summary>
        /// What the annotation is about.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The values by key.
        /// </summary>
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();
        #endregion

        #region Methods
        /// <summary>
        /// Adds the values; a key already held takes the new value.
        /// </summary>
        public void AddToAnnotation(Dictionary<string, string> values)
        {
            foreach (KeyValuePair<string, string> value in values)
                Values[value.Key] = value.Value;
        }
        #endregion
    }
}
