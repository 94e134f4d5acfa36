using System;
using System.Collections.Generic;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// Named settings or facts: the connection properties a provider takes, or what a data source
	/// tells about an object or field.
	/// </summary>
	public class PropertiesDto : Dictionary<string, object>
	{
		public PropertiesDto()
		{
		}

		public PropertiesDto(IEqualityComparer<string> comparer)
			: base(comparer)
		{
		}

		public PropertiesDto(IDictionary<string, object> values, IEqualityComparer<string> comparer)
			: base(values ?? new Dictionary<string, object>(), comparer)
		{
		}

		/// <summary>
		/// The value under <paramref name="key"/> converted to <typeparamref name="T"/>, or
		/// <paramref name="defaultValue"/> when it is missing or does not convert.
		/// </summary>
		public T GetOrDefault<T>(string key, T defaultValue = default(T))
		{
			if (key == null || !TryGetValue(key, out var value) || value == null)
				return defaultValue;
			if (value is T typed)
				return typed;
			try
			{
				var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				if (type.IsEnum)
					return (T)Enum.Parse(type, value.ToString(), true);
				return (T)Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentException)
			{
				return defaultValue;
			}
		}
	}
}
