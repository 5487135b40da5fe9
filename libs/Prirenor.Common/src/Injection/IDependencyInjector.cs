using System;

namespace Prirenor.Injection
{
    /// <summary>
    /// Builds services and their dependencies.
    /// </summary>
    public interface IDependencyInjector
    {
        /// <summary>
        /// The registered implementation of T, built with its lifetime.
        /// </summary>
        T GetInstance<T>();

        /// <summary>
        /// The registered implementation of the type, or a new instance of a class that is not
        /// registered. Constructor parameters that nothing is registered for take, in turn, the values
        /// of the assisted fields, each called with the parameter's type.
        /// </summary>
        object GetInstance(Type type, params Func<object, object>[] assistedFields);
    }
}
