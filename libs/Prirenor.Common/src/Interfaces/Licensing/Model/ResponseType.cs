namespace Prirenor.Interfaces.Licensing.Model
{
    /// <summary>
    /// What a licence server's answer says.
    /// </summary>
    public enum ResponseType
    {
        /// <summary>The request was refused or failed.</summary>
        Error,

        /// <summary>The request was done with a remark.</summary>
        Warning,

        /// <summary>The key is valid.</summary>
        ValidKey,

        /// <summary>The answer carries an activation key.</summary>
        ActivationKey,

        /// <summary>The request was done.</summary>
        Success
    }
}
