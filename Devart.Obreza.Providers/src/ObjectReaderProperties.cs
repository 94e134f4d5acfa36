using System;
using System.Collections.Generic;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Named facts about the run that gave a reader (rows affected, the native command, timings),
	/// handed back with the reader's rows.
	/// </summary>
	public class ObjectReaderProperties : Dictionary<string, object>
	{
		public ObjectReaderProperties()
			: base(StringComparer.OrdinalIgnoreCase)
		{
		}

		/// <summary>The number of fields of the rows read.</summary>
		public int FieldCount
		{
			get { return GetValueOrDefault(nameof(FieldCount), 0); }
			set { this[nameof(FieldCount)] = value; }
		}

		/// <summary>
		/// The value under <paramref name="key"/> converted to <typeparamref name="T"/>, or <paramref name="defaultValue"/> when it is missing.
		/// </summary>
		public T GetValueOrDefault<T>(string key, T defaultValue = default(T))
		{
			if (!TryGetValue(key, out var value) || value == null)
				return defaultValue;
			if (value is T typed)
				return typed;
			return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
