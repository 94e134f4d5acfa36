namespace Devart.Obreza.ConnectionProviders
{
	public static class PropertiesDtoExtensions
	{
		/// <summary>
		/// <see cref="PropertiesDto.TryGet{T}(string, out T)"/> for callers that pass the value by
		/// reference: it is left as it was when no value converts.
		/// </summary>
		public static bool TryGet<T>(this PropertiesDto properties, string key, ref T value)
		{
			if (!properties.TryGet(key, out T found))
				return false;
			value = found;
			return true;
		}
	}
}
