/*
 * Fills connector options from a parameter dictionary and application settings. It forces UTC
 * dates, points MetadataServer at the MetadataStoreUrl setting joined with the metadata cache key,
 * picks or creates a cache folder, and builds a TokenServer address from the TokenManagerUrl
 * setting. Subclasses supply Type, Create and GetProviderType, call InitSqlConnectorOptions with
 * their own options object, and may override how the token key is chosen.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Devart.Connectivity;

namespace Devart.Obreza.Providers
{
  public abstract class SqlConnectorProviderService : IProviderService
  {
    public static string CacheFolder;

    public abstract string Type { get; }

    public abstract IProvider Create(Dictionary<string, object> parameters);

    public abstract Type GetProviderType(Dictionary<string, object> parameters);

    protected void InitSqlConnectorOptions(Dictionary<string, object> parameters, Devart.Connectivity.SqlConnectorOptions connectorOptions)
    {
      connectorOptions.UtcDates = true;

      // The -1 passed here is also the threshold, so a metadataCache value of -1 leaves
      // MetadataServer unset.
      if (parameters.GetOrDefault("metadataCache", -1) > -1)
      {
        string metadataCacheKey = parameters.GetOrDefault<string>("metadataCacheKey", null);
        if (!string.IsNullOrEmpty(metadataCacheKey))
        {
          string metadataServer = null;
          string metadataStoreUrl = ConfigurationManager.AppSettings["MetadataStoreUrl"];
          if (!string.IsNullOrEmpty(metadataStoreUrl))
            metadataServer = string.Format("{0}/{1}", metadataStoreUrl, metadataCacheKey);

          if (!string.IsNullOrEmpty(metadataServer))
            connectorOptions.MetadataServer = metadataServer;
        }
      }

      // An explicit cacheFolder parameter wins; otherwise the static CacheFolder is joined to the
      // cache key with a backslash, so "root" and key "k1" give "root\k1".
      var cacheFolder = parameters.GetOrDefault<string>("cacheFolder", null);
      if (!string.IsNullOrEmpty(cacheFolder))
        connectorOptions.CacheFolder = cacheFolder;
      else if (!string.IsNullOrEmpty(CacheFolder))
      {
        var metadataCacheKey = parameters.GetOrDefault<string>("metadataCacheKey", null);
        if (!string.IsNullOrEmpty(metadataCacheKey))
        {
          var fullCacheFolder = string.Format("{0}\\{1}", CacheFolder, metadataCacheKey);
          if (!Directory.Exists(fullCacheFolder))
            Directory.CreateDirectory(fullCacheFolder);

          // Storing the derived folder back into parameters means a later call with the same
          // dictionary takes the explicit cacheFolder branch.
          parameters["cacheFolder"] = fullCacheFolder;
          connectorOptions.CacheFolder = fullCacheFolder;
        }
      }

      var tokenManagerUrl = ConfigurationManager.AppSettings["TokenManagerUrl"];
      if (!string.IsNullOrEmpty(tokenManagerUrl))
      {
        var tokenManagerKey = this.GetTokenManagerKey(parameters);
        if (!string.IsNullOrEmpty(tokenManagerKey))
          connectorOptions.TokenServer = string.Format("{0}/{1}", tokenManagerUrl, tokenManagerKey);
      }
    }

    /// <summary>
    /// By default the token key is the metadata cache key, so TokenServer becomes TokenManagerUrl,
    /// "/", then that key.
    /// </summary>
    protected virtual string GetTokenManagerKey(Dictionary<string, object> parameters)
    {
      return parameters.GetOrDefault<string>("metadataCacheKey", null);
    }
  }
}
