/*
 * Builds a providers manager that maps each service type key to a factory creating a connector.
 * Every factory ignores its argument and wraps a newly created provider service in an
 * OdbcProvider, so each call yields a separate service object. The parameters dictionary is passed
 * to the ProviderFactory2 constructor.
 */
using System;
using System.Collections.Generic;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Common.Providers;
using Devart.Obreza.Providers.QuickBooksDesktop;
using Devart.Obreza.Providers.SDK;

static class ProviderFactory
{
    private static SDKProviderService sdkProviderService = new SDKProviderService();
    /// <summary>
    /// Used only to read the Acumatica type key during registration.
    /// </summary>
    private static AcumaticaProviderService acumaticaProviderService = new AcumaticaProviderService();

    /// <summary>
    /// Each call builds a new ProviderFactory2, so registrations are not shared between managers.
    /// </summary>
    public static IProvidersManager CreateProviderManager(HubConnectionClient source, Dictionary<string, Dictionary<string, object>> parameters)
    {
        ProviderFactory2 manager = new ProviderFactory2(parameters);
        manager.Register(FinancialForceProviderService.ServiceType,        _ => new OdbcProvider(new FinancialForceProviderService()));
        manager.Register(QuickBooksProviderService.ServiceType,            _ => new OdbcProvider(new QuickBooksProviderService()));
        manager.Register(MySqlProviderService.ServiceType,                 _ => new OdbcProvider(new MySqlProviderService()));
        manager.Register(NetSuiteProviderService.ServiceType,              _ => new OdbcProvider(new NetSuiteProviderService()));
        manager.Register(QuickBooksDesktopProviderService.SrvType,         _ => new OdbcProvider(new QuickBooksDesktopProviderService()));
        manager.Register(SalesforceProviderService.ServiceType,            _ => new OdbcProvider(new SalesforceProviderService()));
        manager.Register(ObrezaApiProviderService.ServiceType,             _ => new OdbcProvider(new ObrezaApiProviderService()));
        manager.Register(TwilioProviderService.ServiceType,                _ => new OdbcProvider(new TwilioProviderService()));
        manager.Register(ZendeskProviderService.ServiceType,               _ => new OdbcProvider(new ZendeskProviderService()));
        manager.Register(ExcelProviderService.ServiceType,                 _ => new OdbcProvider(new ExcelProviderService()));
        // The key comes from the static instance, read through its SqlConnectorProviderService
        // Type, but the factory still creates a new AcumaticaProviderService each time.
        manager.Register(((SqlConnectorProviderService)acumaticaProviderService).Type, _ => new OdbcProvider(new AcumaticaProviderService()));

        return manager;
    }
}
