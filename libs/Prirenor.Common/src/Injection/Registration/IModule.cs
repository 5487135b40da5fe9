namespace Prirenor.Injection.Registration
{
    /// <summary>
    /// A set of registrations that a library hands to the injector.
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Registers the module's services with the binder.
        /// </summary>
        void Configure(IBinder binder);
    }
}
