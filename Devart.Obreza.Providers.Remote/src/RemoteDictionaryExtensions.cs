using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Devart.Obreza.Providers.Remote
{
	// Action properties travel as one JSON string (ProviderActionExecuteDto.Properties); creation parameters are read by key.
	internal static class RemoteDictionaryExtensions
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

		public static string Serialize(this Dictionary<string, object> properties)
		{
			return properties == null ? null : JsonConvert.SerializeObject(properties, settings);
		}

		public static Dictionary<string, object> Convert(this string properties)
		{
			return string.IsNullOrEmpty(properties) ? null : JsonConvert.DeserializeObject<Dictionary<string, object>>(properties, settings);
		}

		public static bool TryGet<T>(this Dictionary<string, object> parameters, string key, out T value)
		{
			object obj;
			if (parameters != null && parameters.TryGetValue(key, out obj) && obj != null)
			{
				try
				{
					value = obj is T ? (T)obj : (T)System.Convert.ChangeType(obj, typeof(T));
					return true;
				}
				catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
				{
				}
			}

			value = default(T);
			return false;
		}
	}

	// RemoteClient reads the same settings with ref arguments: the value stays as it was when the key is absent.
	internal static class RemoteDictionaryRefExtensions
	{
		public static bool TryGet<T>(this Dictionary<string, object> parameters, string key, ref T value)
		{
			T found;
			if (!parameters.TryGet(key, out found))
				return false;
			value = found;
			return true;
		}
	}
}
