namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// An object that checks its own properties and collects what fails.
    /// </summary>
    public interface IConfigurationValidation
    {
        /// <summary>
        /// The errors found by the last Validate.
        /// </summary>
        ValidationError ValidationError { get; set; }

        /// <summary>
        /// The error of one property, or null when it is valid.
        /// </summary>
        string GetValidationError(string aProperty, ValidationType aType);

        /// <summary>
        /// Checks the whole object; true when it is valid.
        /// </summary>
        bool Validate();
    }
}
