namespace Prirenor.BusinessEntities.Mapping
{
    /// <summary>
    /// A node of the class tree that the data-mapping control shows.
    /// </summary>
    public class ClassTree
    {
        #region Properties
        /// <summary>
        /// The values attached to the node; null when it has none.
        /// </summary>
        public Annotation Annotation { get; set; }
        #endregion
    }
}
