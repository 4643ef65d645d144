/*
 * Pairs a service name with a factory; CreateInstance invokes the factory on every call, so each
 * execution attempt gets a new service object.
 */
namespace QuareFen.Services
{
    public class ServiceDescriptor
    {
        private readonly Func<IService> serviceFactory;

        public ServiceDescriptor(string name, Func<IService> serviceFactory)
        {
            this.serviceFactory = serviceFactory;
            Name = name;
        }

        public IService CreateInstance()
        {
            return serviceFactory.Invoke();
        }

        public string Name { get; }
    }
}
