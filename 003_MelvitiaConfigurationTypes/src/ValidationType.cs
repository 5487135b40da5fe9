namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// What asks for a validation. Names of one meaning share a value.
    /// </summary>
    public enum ValidationType
    {
        /// <summary>
        /// One property, asked by a bound control.
        /// </summary>
        userInterfaceValidation = 0,
        StandAlone = userInterfaceValidation,

        /// <summary>
        /// The whole object, before it is saved or its dialog is closed; nested parts are checked
        /// only then.
        /// </summary>
        globalClassValidation = 1,
        Dialog = globalClassValidation,
        Save = globalClassValidation
    }
}
