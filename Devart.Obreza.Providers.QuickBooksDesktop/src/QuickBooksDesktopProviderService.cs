/*
 * Registers the "QuickBooksDesktop" provider type: Create builds a new QuickBooksDesktopProvider
 * from the parameters, and GetProviderType reports that class without reading them.
 */
using System;
using System.Collections.Generic;
using Devart.Obreza.Providers.AdoNet.QuickBooksDesktop;

namespace Devart.Obreza.Providers
{
	public class QuickBooksDesktopProviderService : IProviderService
	{
		public string Type => "QuickBooksDesktop";

		public IProvider Create(Dictionary<string, object> parameters)
		{
			return new QuickBooksDesktopProvider(parameters);
		}

		public Type GetProviderType(Dictionary<string, object> parameters)
		{
			return typeof(QuickBooksDesktopProvider);
		}
	}
}
