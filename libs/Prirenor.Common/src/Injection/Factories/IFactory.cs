using System;
using System.Collections.Generic;

namespace Prirenor.Injection.Factories
{
    /// <summary>
    /// Gives the service bound to a key.
    /// </summary>
    public interface IFactory<TKey, TService>
    {
        /// <summary>
        /// The service bound to the key; throws KeyNotFoundException when nothing is bound to it.
        /// </summary>
        TService GetInstance(TKey key);

        /// <summary>
        /// The service bound to the key, built with the assisted fields for the constructor
        /// parameters that nothing is registered for.
        /// </summary>
        TService GetInstance(TKey key, Func<object, object>[] assistedFields);

        /// <summary>
        /// Gives the service bound to the key; false when nothing is bound to it.
        /// </summary>
        bool TryGetInstance(TKey key, out TService instance);

        /// <summary>
        /// A service for every bound key.
        /// </summary>
        Dictionary<TKey, TService> GetAllInstances();
    }
}
