/*
 * Stand-in for the maker's dependency-injection adapter: the app adds its registrations to an
 * IServiceCollection in an application scope, and BuildContainer turns them into a Unity
 * container that serves IServiceProvider and ServiceLocator.Current. A mapping to a class follows
 * that class's own registration, so interfaces mapped to a registered singleton share it.
 */
using System.Reflection;
using CommonServiceLocator;
using Microsoft.Extensions.DependencyInjection;
using OfficeSuite.DependencyInjection.UnityAdapter;
using Unity;
using Unity.Resolution;

namespace OfficeSuite.DependencyInjection
{
    public interface IApplicationScope
    {
        IServiceCollection Services { get; }
    }

    public interface IRegistrationContainer : IServiceProvider, IServiceLocator, IDisposable
    {
    }

    /// <summary>
    /// Replaces one value while a service is built: a dependency of a type, or a constructor
    /// parameter by name.
    /// </summary>
    public abstract class ResolutionOverride
    {
        internal abstract ResolverOverride ToUnity();
    }

    public sealed class DependencyOverride : ResolutionOverride
    {
        private readonly Type type;
        private readonly object value;

        private DependencyOverride(Type type, object value)
        {
            this.type = type;
            this.value = value;
        }

        public static DependencyOverride With<T>(T value) => new(typeof(T), value);

        internal override ResolverOverride ToUnity() => new Unity.Resolution.DependencyOverride(type, value);
    }

    public sealed class ConstructorParameterOverride : ResolutionOverride
    {
        private readonly string name;
        private readonly object value;

        private ConstructorParameterOverride(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        public static ConstructorParameterOverride With(string name, object value) => new(name, value);

        internal override ResolverOverride ToUnity() => new ParameterOverride(name, value);
    }

    public static class ServiceProviderExtensions
    {
        /// <summary>
        /// Builds the service with the given values in place of what the container would inject.
        /// </summary>
        public static T GetService<T>(this IServiceProvider provider, params ResolutionOverride[] overrides)
        {
            return provider is UnityRegistrationContainer container
                ? (T)container.Resolve(typeof(T), overrides.Select(o => o.ToUnity()).ToArray())
                : (T)provider.GetService(typeof(T));
        }
    }

    public static class ServiceScope
    {
        public static ApplicationServiceScope CreateApplicationScope() => new();
    }

    public class ApplicationServiceScope : IApplicationScope
    {
        public IServiceCollection Services { get; } = new ServiceCollection();

        /// <summary>
        /// Builds the container from the registrations made so far and makes it the current
        /// service locator.
        /// </summary>
        public IRegistrationContainer BuildContainer()
        {
            var container = new UnityRegistrationContainer(Services);
            ServiceLocator.SetLocatorProvider(() => container);
            return container;
        }
    }
}

namespace OfficeSuite.DependencyInjection.UnityAdapter
{
    using Unity.Lifetime;

    /// <summary>
    /// The registrations in a Unity container; a later registration of a service replaces the
    /// earlier one. An interface nobody registered gives null, as IServiceProvider asks.
    /// </summary>
    public sealed class UnityRegistrationContainer : ServiceLocatorImplBase, IRegistrationContainer
    {
        private readonly IUnityContainer container = new UnityContainer();

        public UnityRegistrationContainer(IServiceCollection services)
        {
            container.RegisterInstance<IServiceProvider>(this);
            foreach (var descriptor in services)
            {
                var singleton = descriptor.Lifetime == ServiceLifetime.Singleton;
                if (descriptor.ImplementationInstance != null)
                {
                    container.RegisterInstance(descriptor.ServiceType, descriptor.ImplementationInstance);
                }
                else if (descriptor.ImplementationFactory != null)
                {
                    var factory = descriptor.ImplementationFactory;
                    container.RegisterFactory(descriptor.ServiceType, _ => factory(this),
                        singleton ? new ContainerControlledLifetimeManager() : new TransientLifetimeManager());
                }
                else if (descriptor.ImplementationType.GetConstructors().Length == 0)
                {
                    // Classes with only internal constructors are built through the longest one.
                    var constructor = descriptor.ImplementationType.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)
                        .MaxBy(c => c.GetParameters().Length);
                    container.RegisterFactory(descriptor.ServiceType,
                        c => constructor.Invoke(constructor.GetParameters().Select(p => c.Resolve(p.ParameterType)).ToArray()),
                        singleton ? new ContainerControlledLifetimeManager() : new TransientLifetimeManager());
                }
                else
                {
                    container.RegisterType(descriptor.ServiceType, descriptor.ImplementationType,
                        singleton ? new ContainerControlledLifetimeManager() : new TransientLifetimeManager());
                }
            }
        }

        public override object GetService(Type serviceType) => Resolve(serviceType, []);

        internal object Resolve(Type type, ResolverOverride[] overrides)
        {
            if ((type.IsInterface || type.IsAbstract) && !type.IsGenericType && !container.IsRegistered(type))
                return null;

            return container.Resolve(type, null, overrides);
        }

        protected override object DoGetInstance(Type serviceType, string key) => container.Resolve(serviceType, key);

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => container.ResolveAll(serviceType);

        public void Dispose() => container.Dispose();
    }
}
