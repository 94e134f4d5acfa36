/*
 * Supplies PgSqlProvider under PgSqlProvider.TypeName. Create builds a new provider from the given
 * parameter dictionary on each call, and GetProviderType always answers PgSqlProvider, whatever
 * the parameters are.
 */
using System.Collections.Generic;
using Devart.Obreza.Providers.AdoNet.Databases;

namespace Devart.Obreza.Providers
{
  public class PgSqlProviderService : IProviderService
  {
    public PgSqlProviderService()
    {
    }

    public string Type => PgSqlProvider.TypeName;

    public IProvider Create(Dictionary<string, object> parameters)
    {
      return new PgSqlProvider(parameters);
    }

    public System.Type GetProviderType(Dictionary<string, object> parameters)
    {
      return typeof(PgSqlProvider);
    }
  }
}
