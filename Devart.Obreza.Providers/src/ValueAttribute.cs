using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The value an enum member goes by outside (by default its name).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ValueAttribute : Attribute
	{
		public ValueAttribute(object value)
		{
			Value = value;
		}

		public object Value { get; }
	}
}
