using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Marks a public method of a provider as an action it runs, named by <see cref="Name"/> or by the method's name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ProviderMethodAttribute : Attribute
	{
		public ProviderMethodAttribute()
		{
		}

		public ProviderMethodAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
	}
}
