/*
 * Builds the providers manager that RemoteHubClient passes to RemoteServer: a ProviderMap over the
 * per-key configuration, with one factory delegate registered under each key. Most delegates are
 * bound to the shared ProviderFactoryCache instance, created on the first call and stored in
 * static fields, so later managers reuse the same delegate objects. The ProviderContext delegate
 * is new on each call because it carries the hub client passed in. The two static service objects
 * are shared by every manager in the process.
 */
using System;
using System.Collections.Generic;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.SDK;
using ProviderMap = ProviderFactory2;

internal static partial class ProviderRegistry {
    /// <summary>
    /// One instance for the process, used by the eighth cached factory for every manager.
    /// </summary>
    private static SDKProviderService sdkProviderService = new SDKProviderService();
    /// <summary>
    /// Shared by the ninth cached factory, and its Type supplies the key of the last registration.
    /// </summary>
    private static AcumaticaProviderService acumaticaProviderService = new AcumaticaProviderService();

    /// <summary>
    /// serviceConfigData is the dictionary from ConfigReader.getProviderClientInfo, handed as is to
    /// ProviderMap.
    /// </summary>
    public static IProvidersManager CreateProviderManager(RemoteHubClient hubClient, Dictionary<string, Dictionary<string, object>> serviceConfigData) {
        // The context carries the hub client into the DelayedReplyProvider that its factory
        // creates.
        var context = new ProviderContext();
        context.options = hubClient;
        var manager = new ProviderMap(serviceConfigData);
        // The ?? with assignment creates the delegate on the first call only and reuses the stored
        // one afterward.
        manager.Register(StringResolver.Lookup(-1800887442), ProviderFactoryCache.cachedFactory0 ?? (ProviderFactoryCache.cachedFactory0 = ProviderFactoryCache.Instance.CreateProvider0));
        manager.Register(StringResolver.Lookup(-1800887458), ProviderFactoryCache.cachedFactory1 ?? (ProviderFactoryCache.cachedFactory1 = ProviderFactoryCache.Instance.CreateProvider1));
        manager.Register(StringResolver.Lookup(-1800887477), ProviderFactoryCache.cachedFactory2 ?? (ProviderFactoryCache.cachedFactory2 = ProviderFactoryCache.Instance.CreateProvider2));
        manager.Register(StringResolver.Lookup(-1800887481), ProviderFactoryCache.cachedFactory3 ?? (ProviderFactoryCache.cachedFactory3 = ProviderFactoryCache.Instance.CreateProvider3));
        manager.Register(StringResolver.Lookup(-1800887372), ProviderFactoryCache.cachedFactory4 ?? (ProviderFactoryCache.cachedFactory4 = ProviderFactoryCache.Instance.CreateProvider4));
        manager.Register(StringResolver.Lookup(-1800887386), ProviderFactoryCache.cachedFactory5 ?? (ProviderFactoryCache.cachedFactory5 = ProviderFactoryCache.Instance.CreateProvider5));
        manager.Register(StringResolver.Lookup(-1800887405), ProviderFactoryCache.cachedFactory6 ?? (ProviderFactoryCache.cachedFactory6 = ProviderFactoryCache.Instance.CreateProvider6));
        // Created fresh on each call because it captures this call's context.
        manager.Register(StringResolver.Lookup(-1800885497), new Func<Dictionary<string, object>, IProvider>(context.CreateProvider));
        manager.Register(StringResolver.Lookup(-1800887410), ProviderFactoryCache.cachedFactory7 ?? (ProviderFactoryCache.cachedFactory7 = ProviderFactoryCache.Instance.CreateProvider7));
        manager.Register(StringResolver.Lookup(-1800887306), ProviderFactoryCache.cachedFactory8 ?? (ProviderFactoryCache.cachedFactory8 = ProviderFactoryCache.Instance.CreateProvider8));
        // This key comes from the service's Type, read through a cast to
        // SqlConnectorProviderService.
        manager.Register(((SqlConnectorProviderService)acumaticaProviderService).Type, ProviderFactoryCache.cachedFactory9 ?? (ProviderFactoryCache.cachedFactory9 = ProviderFactoryCache.Instance.CreateProvider9));

        return manager;
    }

    [Serializable]
    private sealed partial class ProviderFactoryCache {
        /// <summary>
        /// Null until the first CreateProviderManager fills it.
        /// </summary>
        public static Func<Dictionary<string, object>, IProvider> cachedFactory0;
        public static Func<Dictionary<string, object>, IProvider> cachedFactory1;
        public static Func<Dictionary<string, object>, IProvider> cachedFactory2;
        public static Func<Dictionary<string, object>, IProvider> cachedFactory3;
        public static Func<Dictionary<string, object>, IProvider> cachedFactory4;
        public static Func<Dictionary<string, object>, IProvider> cachedFactory5;
        public static Func<Dictionary<string, object>, IProvider> cachedFactory6;
        public static Func<Dictionary<string, object>, IProvider> cachedFactory7;
        public static Func<Dictionary<string, object>, IProvider> cachedFactory8;
        public static Func<Dictionary<string, object>, IProvider> cachedFactory9;
        /// <summary>
        /// Single target object for every cached delegate.
        /// </summary>
        public static readonly ProviderFactoryCache Instance = new ProviderFactoryCache();
    }

    private sealed partial class ProviderContext {
        public RemoteHubClient options;
    }
}
