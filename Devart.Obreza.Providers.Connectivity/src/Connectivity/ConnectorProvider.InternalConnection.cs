/*
 * The rest of ConnectorProvider.InternalConnection: disposing a pooled connection disposes its connector service
 * (ConnectorProvider.Dispose disposes every connection it holds).
 */
namespace Devart.Obreza.Providers.Connectivity
{
    public abstract partial class ConnectorProvider<TService, TConnectorOptions>
    {
        protected partial class InternalConnection
        {
            public void Dispose()
            {
                ConnectorService?.Dispose();
            }
        }
    }
}
