/*
 * Holds one provider's id, fixed at construction, with its action, connection-parameter and
 * trigger definitions; these stay null until set, and the setters store the given collections as
 * they are.
 */
using System.Collections.Generic;

namespace Devart.Obreza.Providers
{
	public class ProviderConfigurationModel
	{
		readonly string providerId;
		IEnumerable<ProviderActionDef> actions;
		IEnumerable<ProviderConnectionParameter> connectionParameters;
		IEnumerable<ProviderTriggerDef> triggers;

		public ProviderConfigurationModel(string providerId)
		{
			this.providerId = providerId;
		}

		public string ProviderId => providerId;

		public IEnumerable<ProviderActionDef> Actions
		{
			get => actions;
			set => actions = value;
		}

		public IEnumerable<ProviderConnectionParameter> ConnectionParameters
		{
			get => connectionParameters;
			set => connectionParameters = value;
		}

		public IEnumerable<ProviderTriggerDef> Triggers
		{
			get => triggers;
			set => triggers = value;
		}
	}
}
