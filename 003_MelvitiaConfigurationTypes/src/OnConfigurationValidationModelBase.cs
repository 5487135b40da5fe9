namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Base of the configuration parts (Email, Soap, XPort) whose derived settings extend
    /// GetValidationError and Validate.
    /// </summary>
    public abstract class OnConfigurationValidationModelBase : OnConfigurationModelBase, IConfigurationValidation
    {
        #region Properties
        public ValidationError ValidationError { get; set; }
        #endregion

        #region Constructors
        protected OnConfigurationValidationModelBase(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            ValidationError = new ValidationError();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The base has no rule of its own: every property is valid here.
        /// </summary>
        public virtual string GetValidationError(string aProperty, ValidationType aType)
        {
            return null;
        }

        /// <summary>
        /// Clears the earlier errors; the derived settings add their checks.
        /// </summary>
        public virtual bool Validate()
        {
            ValidationError.ErrorList.Clear();
            return true;
        }
        #endregion
    }
}
