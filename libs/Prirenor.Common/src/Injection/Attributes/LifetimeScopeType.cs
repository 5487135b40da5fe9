namespace Prirenor.Injection.Attributes
{
    /// <summary>
    /// How long an instance built by the injector lives.
    /// </summary>
    public enum LifetimeScopeType
    {
        /// <summary>A new instance every time it is asked for.</summary>
        Transient,

        /// <summary>A new instance for every dependency that takes it, as Transient.</summary>
        InstancePerDependency,

        /// <summary>One instance for each request to the injector, shared by the whole object graph built for it.</summary>
        InstancePerRequest,

        /// <summary>One instance for each request to the injector, as InstancePerRequest.</summary>
        Request,

        /// <summary>One instance for the life of the injector.</summary>
        Singleton
    }
}
