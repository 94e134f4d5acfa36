using System;
using System.Collections.Generic;
using Devart.Obreza.Providers;

// ProviderRegistry's other half: the factories that CreateProviderManager registers. The names they are registered
// under are hidden behind StringResolver, so which factory stands for which provider is not in the source: each one
// here hands its parameters to one provider service of the tree. Oracle (left out of the AdoNet build) is not built,
// and its entry says so.
internal static partial class ProviderRegistry {
    private sealed partial class ProviderFactoryCache {
        public IProvider CreateProvider0(Dictionary<string, object> parameters) => new MySqlProviderService().Create(parameters);
        public IProvider CreateProvider1(Dictionary<string, object> parameters) => new PgSqlProviderService().Create(parameters);
        public IProvider CreateProvider2(Dictionary<string, object> parameters) => new SqlServerProviderService().Create(parameters);
        public IProvider CreateProvider3(Dictionary<string, object> parameters) => new SQLiteProviderService().Create(parameters);
        public IProvider CreateProvider4(Dictionary<string, object> parameters) => new OdbcProviderService().Create(parameters);
        public IProvider CreateProvider5(Dictionary<string, object> parameters) => new AlloyDBProviderService().Create(parameters);
        public IProvider CreateProvider6(Dictionary<string, object> parameters) => throw new NotSupportedException("The Oracle provider is not in this build.");
        public IProvider CreateProvider7(Dictionary<string, object> parameters) => new QuickBooksDesktopProviderService().Create(parameters);
        public IProvider CreateProvider8(Dictionary<string, object> parameters) => sdkProviderService.Create(parameters);
        public IProvider CreateProvider9(Dictionary<string, object> parameters) => acumaticaProviderService.Create(parameters);
    }

    private sealed partial class ProviderContext {
        public IProvider CreateProvider(Dictionary<string, object> parameters) => new DelayedReplyProvider(options);
    }
}
