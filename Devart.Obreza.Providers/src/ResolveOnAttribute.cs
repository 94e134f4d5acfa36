using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The properties whose change makes the resolver of a connection property run again.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ResolveOnAttribute : Attribute
	{
		public ResolveOnAttribute(params string[] properties)
		{
			Properties = properties;
		}

		public string[] Properties { get; }
	}
}
