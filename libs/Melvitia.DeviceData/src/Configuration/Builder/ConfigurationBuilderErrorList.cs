using System.Collections.Generic;

namespace Melvitia.Configuration.Builder
{
    /// <summary>
    /// A family builder's error summary: the errors it found, each a value of the family's error
    /// enum.
    /// </summary>
    public class ConfigurationBuilderError<TErrorEnum> : ConfigurationBuilderError
    {
        #region Properties
        /// <summary>
        /// The errors found, in the order found.
        /// </summary>
        public List<TErrorEnum> Errors { get; } = new List<TErrorEnum>();
        #endregion

        #region Methods
        /// <summary>
        /// The errors' names, separated by commas.
        /// </summary>
        public override string ToString()
        {
            return string.Join(", ", Errors);
        }
        #endregion
    }
}
