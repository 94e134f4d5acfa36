/*
 * Makes OdbcProvider available under OdbcProvider.TypeName. Create passes the parameter dictionary
 * to a new provider on every call, and GetProviderType returns OdbcProvider regardless of the
 * parameters.
 */
using System.Collections.Generic;
using Devart.Obreza.Providers.AdoNet.Databases;

namespace Devart.Obreza.Providers
{
  public class OdbcProviderService : IProviderService
  {
    public OdbcProviderService()
    {
    }

    public string Type => OdbcProvider.TypeName;

    public IProvider Create(Dictionary<string, object> parameters)
    {
      return new OdbcProvider(parameters);
    }

    public System.Type GetProviderType(Dictionary<string, object> parameters)
    {
      return typeof(OdbcProvider);
    }
  }
}
