/*
 * Exposes MySqlProvider to the provider registry under MySqlProvider.TypeName. Create builds a new
 * provider from the parameters on every call, while GetProviderType always returns the same type.
 */
using System.Collections.Generic;
using Devart.Obreza.Providers.AdoNet.Databases;

namespace Devart.Obreza.Providers
{
  public class MySqlProviderService : IProviderService
  {
    public MySqlProviderService()
    {
    }

    public string Type => MySqlProvider.TypeName;

    public IProvider Create(Dictionary<string, object> parameters)
    {
      return new MySqlProvider(parameters);
    }

    public System.Type GetProviderType(Dictionary<string, object> parameters)
    {
      return typeof(MySqlProvider);
    }
  }
}
