/*
 * Provides SQLiteProvider under SQLiteProvider.TypeName. A fresh provider is created from the
 * parameters on every Create call, and GetProviderType returns SQLiteProvider without consulting
 * the parameter dictionary.
 */
using System.Collections.Generic;
using Devart.Obreza.Providers.AdoNet.Databases;

namespace Devart.Obreza.Providers
{
  public class SQLiteProviderService : IProviderService
  {
    public SQLiteProviderService()
    {
    }

    public string Type => SQLiteProvider.TypeName;

    public IProvider Create(Dictionary<string, object> parameters)
    {
      return new SQLiteProvider(parameters);
    }

    public System.Type GetProviderType(Dictionary<string, object> parameters)
    {
      return typeof(SQLiteProvider);
    }
  }
}
