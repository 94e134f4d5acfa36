/*
 * Registers AlloyDBProvider under its type name. Create returns a new provider built from the
 * given parameters on each call, and GetProviderType ignores the parameters.
 */
using System.Collections.Generic;
using Devart.Obreza.Providers.AdoNet.Databases;

namespace Devart.Obreza.Providers
{
  public class AlloyDBProviderService : IProviderService
  {
    public string Type => AlloyDBProvider.TypeName;

    public IProvider Create(Dictionary<string, object> parameters)
    {
      return new AlloyDBProvider(parameters);
    }

    public System.Type GetProviderType(Dictionary<string, object> parameters)
    {
      return typeof(AlloyDBProvider);
    }
  }
}
