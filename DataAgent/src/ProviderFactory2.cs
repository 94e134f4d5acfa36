/*
 * Wraps the provider manager so each provider is created with settings looked up by the "oid"
 * parameter. The chosen configuration's entries are copied into the caller's parameter dictionary
 * before the base Create runs.
 */
using System;
using System.Collections.Generic;

using Devart.Obreza.Providers;

public sealed class ProviderFactory2 : Devart.Obreza.Providers.ProvidersManager
{
	Dictionary<string, Dictionary<string, object>> _DatabaseConfigurations;

	public ProviderFactory2(Dictionary<string, Dictionary<string, object>> providers)
	{
		_DatabaseConfigurations = providers;
	}

	public override IProvider Create(string name, Dictionary<string, object> parameters)
	{
		string oid = null;
		object oidObj;

		if (parameters.TryGetValue("oid", out oidObj) && oidObj != null)
			oid = oidObj.ToString();

		if (String.IsNullOrEmpty(oid))
		{
			// Omitting the oid is allowed only when no configurations exist or the name is
			// "metadata".
			if (_DatabaseConfigurations.Count > 0 && name != "metadata")
				throw new Exception("oid must be specified");
		}
		else
		{
			Dictionary<string, object> configuration;
			if (_DatabaseConfigurations.TryGetValue(oid, out configuration))
			{
				// Configuration values overwrite same-named caller parameters in place.
				foreach (var pair in configuration)
					parameters[pair.Key] = pair.Value;
			}
			else
				throw new Exception("configuration '" + oid + "' was not found");
		}

		return base.Create(name, parameters);
	}
}
