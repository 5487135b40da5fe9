using System.Collections.Generic;

namespace Melvitia.Configuration.Builder
{
    /// <summary>
    /// Error summary of a builder whose errors are the values of its own error enum.
    /// </summary>
    public abstract class ConfigurationBuilderErrorList<TError> : ConfigurationBuilderError
    {
        #region Properties
        /// <summary>
        /// The errors found, empty when there were none.
        /// </summary>
        public List<TError> Errors { get; } = new List<TError>();
        #endregion

        #region Methods
        /// <summary>
        /// The errors, separated by commas.
        /// </summary>
        public override string ToString()
        {
            return string.Join(", ", Errors);
        }
        #endregion
    }
}
