using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prirenor.Injection.Attributes;
using Prirenor.Injection.Registration;

namespace Prirenor.Injection
{
    /// <summary>
    /// The injector: takes the registrations of the modules and builds the services by constructor
    /// injection, each with the lifetime its attribute names.
    /// </summary>
    public class DependencyInjector : IDependencyInjector, IBinder
    {
        #region Variables
        private readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, LifetimeScopeType> lifetimes = new Dictionary<Type, LifetimeScopeType>();
        private readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();
        private readonly object singletonsLock = new object();
        #endregion

        #region Constructors
        /// <summary>
        /// An injector holding the registrations of the given modules.
        /// </summary>
        public DependencyInjector(params IModule[] modules)
        {
            foreach (IModule module in modules)
                module.Configure(this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Binds every class of the assembly that carries DefaultInterfaceImplementationAttribute and
        /// whose namespace is one of the given ones or lies beneath it to each interface it implements.
        /// </summary>
        public void RegisterDefaultInterfaceImplementations(Assembly assembly, params string[] namespaces)
        {
            foreach (Type type in assembly.GetTypes())
            {
                var attribute = type.GetCustomAttribute<DefaultInterfaceImplementationAttribute>();
                if (attribute == null || type.IsAbstract || !namespaces.Any(ns => IsInNamespace(type, ns)))
                    continue;

                lifetimes[type] = attribute.LifetimeScope;
                foreach (Type service in type.GetInterfaces())
                    implementations[service] = type;
            }
        }

        /// <summary>
        /// The registered implementation of T, built with its lifetime.
        /// </summary>
        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        /// <summary>
        /// The registered implementation of the type, or a new instance of a class that is not
        /// registered. Constructor parameters that nothing is registered for take, in turn, the values
        /// of the assisted fields, each called with the parameter's type.
        /// </summary>
        public object GetInstance(Type type, params Func<object, object>[] assistedFields)
        {
            return Resolve(type, new Dictionary<Type, object>(), assistedFields);
        }

        private static bool IsInNamespace(Type type, string ns)
        {
            return type.Namespace != null && (type.Namespace == ns || type.Namespace.StartsWith(ns + ".", StringComparison.Ordinal));
        }

        private object Resolve(Type type, Dictionary<Type, object> requestInstances, Func<object, object>[] assistedFields)
        {
            if (type == typeof(IDependencyInjector))
                return this;

            Type implementation;
            if (!implementations.TryGetValue(type, out implementation))
            {
                if (type.IsAbstract)
                    throw new InvalidOperationException("No implementation is registered for " + type.FullName + ".");
                return Build(type, requestInstances, assistedFields);
            }

            object instance;
            switch (lifetimes[implementation])
            {
                case LifetimeScopeType.Singleton:
                    lock (singletonsLock)
                    {
                        if (!singletons.TryGetValue(implementation, out instance))
                        {
                            instance = Build(implementation, requestInstances, assistedFields);
                            singletons[implementation] = instance;
                        }
                    }
                    return instance;
                case LifetimeScopeType.Request:
                case LifetimeScopeType.InstancePerRequest:
                    if (!requestInstances.TryGetValue(implementation, out instance))
                    {
                        instance = Build(implementation, requestInstances, assistedFields);
                        requestInstances[implementation] = instance;
                    }
                    return instance;
                default:
                    return Build(implementation, requestInstances, assistedFields);
            }
        }

        private object Build(Type implementation, Dictionary<Type, object> requestInstances, Func<object, object>[] assistedFields)
        {
            ConstructorInfo constructor = implementation.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
                throw new InvalidOperationException(implementation.FullName + " has no public constructor.");

            int assisted = 0;
            var arguments = new List<object>();
            foreach (ParameterInfo parameter in constructor.GetParameters())
            {
                Type parameterType = parameter.ParameterType;
                bool registered = parameterType == typeof(IDependencyInjector) || implementations.ContainsKey(parameterType);
                if (!registered && assisted < assistedFields.Length)
                    arguments.Add(assistedFields[assisted++](parameterType));
                else
                    arguments.Add(Resolve(parameterType, requestInstances, new Func<object, object>[0]));
            }
            return constructor.Invoke(arguments.ToArray());
        }
        #endregion
    }
}
