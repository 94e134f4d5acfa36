/*
 * Base for operations bound to one connector service. The metadata defaults to the service's own
 * when none is passed. Disposal drops the service reference but leaves Metadata set.
 */
namespace Devart.Connectivity
{
    public abstract class ServiceOperation<TService> : OperationBase
        where TService : IConnectorService
    {
        public ServiceOperation(TService service, IServiceMetadata metadata = null)
        {
            this.Service = service;
            this.Metadata = metadata ?? service.Metadata;
        }

        public TService Service { get; private set; }

        public IServiceMetadata Metadata { get; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Service = default(TService);
            }
        }
    }
}
