/*
 * Registers SqlServerProvider under SqlServerProvider.TypeName. Create constructs a new provider
 * from the parameters on each call, and GetProviderType returns SqlServerProvider, ignoring its
 * parameters, so callers can learn the type without building one.
 */
using System.Collections.Generic;
using Devart.Obreza.Providers.AdoNet.Databases;

namespace Devart.Obreza.Providers
{
  public class SqlServerProviderService : IProviderService
  {
    public SqlServerProviderService()
    {
    }

    public string Type => SqlServerProvider.TypeName;

    public IProvider Create(Dictionary<string, object> parameters)
    {
      return new SqlServerProvider(parameters);
    }

    public System.Type GetProviderType(Dictionary<string, object> parameters)
    {
      return typeof(SqlServerProvider);
    }
  }
}
