/*
 * Base for connection providers. Subclasses implement connection testing and object description,
 * and shared static helpers read the request parameters that choose which parts of an object to
 * include. Each include flag defaults to true when it is absent or unparsable, and the fields-only
 * content type overrides both relation flags.
 */
using System;
using System.Collections.Generic;

namespace Devart.Obreza.ConnectionProviders.Models
{
	/// <summary>
	/// The base of the connection providers.
	/// </summary>
	public abstract class ConnectionProvider : IConnectionProvider
	{
		protected ConnectionProvider()
		{
		}

		public abstract void TestConnection(PropertiesDto connection, Dictionary<string, string> parameters);

		public abstract IEnumerable<ObjectDto> GetObjects(PropertiesDto connection, Dictionary<string, string> parameters);

		public abstract ObjectDto GetObject(PropertiesDto connection, string name, Dictionary<string, string> parameters);

		public static bool ShouldIncludeFields(Dictionary<string, string> parameters)
		{
			return GetBoolParameter(parameters, ProviderParameterKeys.IncludeFields, true);
		}

		public static bool ShouldIncludeParentRelations(Dictionary<string, string> parameters)
		{
			// When ObjectContentType is FieldsOnly, relations are left out even if
			// IncludeParentRelations is "true".
			return !IsFieldsOnly(parameters) && GetBoolParameter(parameters, ProviderParameterKeys.IncludeParentRelations, true);
		}

		public static bool ShouldIncludeChildRelations(Dictionary<string, string> parameters)
		{
			return !IsFieldsOnly(parameters) && GetBoolParameter(parameters, ProviderParameterKeys.IncludeChildRelations, true);
		}

		/// <summary>
		/// The parameter under <paramref name="key"/> read as a boolean; <paramref name="defaultValue"/> when it is missing or not a boolean.
		/// </summary>
		protected static bool GetBoolParameter(Dictionary<string, string> parameters, string key, bool defaultValue)
		{
			// bool.TryParse accepts "True" or "false" in any case, while a value such as "yes"
			// falls back to the default.
			if (parameters != null && parameters.TryGetValue(key, out var text) && bool.TryParse(text, out var value))
				return value;
			return defaultValue;
		}

		private static bool IsFieldsOnly(Dictionary<string, string> parameters)
		{
			// The content value is compared ignoring case, so "fieldsonly" matches too.
			return parameters != null && parameters.TryGetValue(ProviderParameterKeys.ObjectContentType, out var content)
				&& string.Equals(content, ProviderParameterKeys.FieldsOnly, StringComparison.OrdinalIgnoreCase);
		}
	}
}
