using System;
using System.Collections.Generic;

namespace Devart.Obreza.ConnectionProviders.Models
{
	public static class DictionaryExtensions
	{
		/// <summary>
		/// The value under <paramref name="key"/> converted to <typeparamref name="T"/>, or
		/// <paramref name="defaultValue"/> when it is missing, null, or does not convert.
		/// </summary>
		public static T GetOrDefault<T>(this IDictionary<string, object> values, string key, T defaultValue = default(T))
		{
			if (values == null)
				return defaultValue;
			return new PropertiesDto(values, StringComparer.Ordinal).GetOrDefault(key, defaultValue);
		}
	}
}
