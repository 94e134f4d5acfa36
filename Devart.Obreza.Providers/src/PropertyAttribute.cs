using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The name an option or connection property goes by outside (by default its name in camel case).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyAttribute : Attribute
	{
		public PropertyAttribute()
		{
		}

		public PropertyAttribute(string property)
		{
			Property = property;
		}

		public string Property { get; }
	}
}
