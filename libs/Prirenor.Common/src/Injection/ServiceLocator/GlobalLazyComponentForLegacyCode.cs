using System;

namespace Prirenor.Injection.ServiceLocator
{
    /// <summary>
    /// Holds the injector that legacy code, which cannot take its services by constructor, reads them from.
    /// </summary>
    public abstract class GlobalLazyComponentForLegacyCode
    {
        #region Properties
        /// <summary>
        /// The injector the services are read from; the program sets it once at start.
        /// </summary>
        public static IDependencyInjector Injector { get; set; }
        #endregion
    }

    /// <summary>
    /// Gives legacy code the service T from the global injector, built on first use.
    /// </summary>
    public class GlobalLazyComponentForLegacyCode<T> : GlobalLazyComponentForLegacyCode
    {
        #region Variables
        private static readonly Lazy<T> service = new Lazy<T>(() => Injector.GetInstance<T>());
        #endregion

        #region Properties
        /// <summary>
        /// The service, built by the injector at the first read.
        /// </summary>
        public static T Service
        {
            get { return service.Value; }
        }
        #endregion
    }
}
