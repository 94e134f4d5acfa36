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
			return TryGet(key, out T value) ? value : defaultValue;
		}

		/// <summary>
		/// Whether a value (not null) stands under <paramref name="key"/> and converts
		/// to <typeparamref name="T"/>; the converted value in <paramref name="value"/>.
		/// </summary>
		public bool TryGet<T>(string key, out T value)
		{
			value = default(T);
			if (key == null || !TryGetValue(key, out var raw) || raw == null)
				return false;
			if (raw is T typed)
			{
				value = typed;
				return true;
			}
			try
			{
				var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				value = type.IsEnum ? (T)Enum.Parse(type, raw.ToString(), true) : (T)Convert.ChangeType(raw, type, System.Globalization.CultureInfo.InvariantCulture);
				return true;
			}
			catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentException)
			{
				return false;
			}
		}
	}
}
