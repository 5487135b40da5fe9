using System;

namespace Prirenor.Injection.Attributes
{
    /// <summary>
    /// Marks a class as the default implementation of the interfaces it implements; the binder
    /// registers it for each of them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DefaultInterfaceImplementationAttribute : Attribute
    {
        #region Properties
        /// <summary>
        /// How long the instances the injector builds of the class live.
        /// </summary>
        public LifetimeScopeType LifetimeScope { get; set; }
        #endregion
    }
}
