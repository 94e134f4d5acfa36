using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The text shown to the user for a connection property or an enum value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class DisplayAttribute : Attribute
	{
		public DisplayAttribute(string text)
		{
			Text = text;
		}

		public string Text { get; }
	}
}
