/*
 * Hands out OracleProvider instances under OracleProvider.TypeName. Each Create call constructs a
 * fresh provider from the parameters, and GetProviderType reports the same type without reading
 * the parameters.
 */
using System.Collections.Generic;
using Devart.Obreza.Providers.AdoNet.Databases;

namespace Devart.Obreza.Providers
{
  public class OracleProviderService : IProviderService
  {
    public OracleProviderService()
    {
    }

    public string Type => OracleProvider.TypeName;

    public IProvider Create(Dictionary<string, object> parameters)
    {
      return new OracleProvider(parameters);
    }

    public System.Type GetProviderType(Dictionary<string, object> parameters)
    {
      return typeof(OracleProvider);
    }
  }
}
