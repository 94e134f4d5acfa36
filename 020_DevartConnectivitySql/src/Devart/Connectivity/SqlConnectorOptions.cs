/*
 * Abstract options for SQL connectors, adding a cache folder path setting to the base connector
 * options.
 */
namespace Devart.Connectivity
{
    public abstract class SqlConnectorOptions : BaseConnectorOptions
    {
        public string CacheFolder { get; set; }
    }
}
