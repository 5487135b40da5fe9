using System.Collections.Generic;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// The errors of a validation, each as "property: message".
    /// </summary>
    public class ValidationError
    {
        #region Properties
        /// <summary>
        /// The errors found so far; the owner clears it before validating again.
        /// </summary>
        public List<string> ErrorList { get; } = new List<string>();
        #endregion

        #region Methods
        /// <summary>
        /// Adds the error of one property.
        /// </summary>
        public void AddError(string aProperty, string aError)
        {
            ErrorList.Add(aProperty + ": " + aError);
        }

        /// <summary>
        /// Adds the errors of a nested part under its name.
        /// </summary>
        public void AddError(string aProperty, IEnumerable<string> aErrors)
        {
            foreach (string error in aErrors)
                AddError(aProperty, error);
        }
        #endregion
    }
}
