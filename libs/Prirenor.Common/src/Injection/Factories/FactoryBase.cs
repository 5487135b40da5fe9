using System;
using System.Collections.Generic;
using System.Linq;

namespace Prirenor.Injection.Factories
{
    /// <summary>
    /// A factory whose keys are bound to classes by the Types map; the injector builds the class of
    /// a key.
    /// </summary>
    public abstract class FactoryBase<TKey, TService> : IFactory<TKey, TService>
    {
        #region Variables
        private readonly IDependencyInjector injector;
        #endregion

        #region Constructors
        /// <summary>
        /// A factory that builds its services with the injector.
        /// </summary>
        protected FactoryBase(IDependencyInjector injector)
        {
            this.injector = injector;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The class bound to each key.
        /// </summary>
        protected abstract Dictionary<TKey, Bind.TypeBinding<TService>> Types { get; }
        #endregion

        #region Methods
        /// <summary>
        /// The service bound to the key; throws KeyNotFoundException when nothing is bound to it.
        /// </summary>
        public TService GetInstance(TKey key)
        {
            return GetInstance(key, new Func<object, object>[0]);
        }

        /// <summary>
        /// The service bound to the key, built with the assisted fields for the constructor
        /// parameters that nothing is registered for.
        /// </summary>
        public TService GetInstance(TKey key, Func<object, object>[] assistedFields)
        {
            return (TService)injector.GetInstance(Types[key].Implementation, assistedFields);
        }

        /// <summary>
        /// Gives the service bound to the key; false when nothing is bound to it.
        /// </summary>
        public bool TryGetInstance(TKey key, out TService instance)
        {
            Bind.TypeBinding<TService> binding;
            if (!Types.TryGetValue(key, out binding))
            {
                instance = default(TService);
                return false;
            }
            instance = (TService)injector.GetInstance(binding.Implementation);
            return true;
        }

        /// <summary>
        /// A service for every bound key.
        /// </summary>
        public Dictionary<TKey, TService> GetAllInstances()
        {
            return Types.ToDictionary(pair => pair.Key, pair => (TService)injector.GetInstance(pair.Value.Implementation));
        }
        #endregion
    }
}
