using System;

namespace Prirenor.Injection.Factories
{
    /// <summary>
    /// Names the class that a factory key is bound to: Bind.To&lt;TImplementation&gt;().
    /// </summary>
    public static class Bind
    {
        #region Methods
        /// <summary>
        /// A binding to the class TImplementation, taken as a TypeBinding of any service it implements.
        /// </summary>
        public static TypeBinding To<TImplementation>()
        {
            return new TypeBinding(typeof(TImplementation));
        }
        #endregion

        /// <summary>
        /// A binding to a class, before the service it stands for is known.
        /// </summary>
        public sealed class TypeBinding
        {
            internal TypeBinding(Type implementation)
            {
                Implementation = implementation;
            }

            /// <summary>
            /// The class bound to.
            /// </summary>
            public Type Implementation { get; }
        }

        /// <summary>
        /// A binding of the service TService to a class that implements it.
        /// </summary>
        public sealed class TypeBinding<TService>
        {
            private TypeBinding(Type implementation)
            {
                Implementation = implementation;
            }

            /// <summary>
            /// The class bound to.
            /// </summary>
            public Type Implementation { get; }

            /// <summary>
            /// Takes a binding as one of TService; the class must implement TService.
            /// </summary>
            public static implicit operator TypeBinding<TService>(TypeBinding binding)
            {
                if (!typeof(TService).IsAssignableFrom(binding.Implementation))
                    throw new InvalidCastException(binding.Implementation.FullName + " does not implement " + typeof(TService).FullName + ".");
                return new TypeBinding<TService>(binding.Implementation);
            }
        }
    }
}
