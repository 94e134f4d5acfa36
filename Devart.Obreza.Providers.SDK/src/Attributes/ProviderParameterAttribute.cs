using System;

namespace Devart.Obreza.Providers.SDK.Attributes
{
	/// <summary>
	/// Allows to pass Json string via 'parameters' argument, if used in method declaration.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public class ProviderParameterAttribute : Attribute
	{
		public ParameterBinding Kind { get; set; }

		public ProviderParameterAttribute(ParameterBinding kind = ParameterBinding.Class)
		{
			Kind = kind;
		}
	}

	/// <summary>
	/// Allows you to specify how you want to transfer method parameters to the execution environment.
	/// </summary>
	public enum ParameterBinding
	{
		// Instance of the type specified in the parameter will be passed to the method.
		Class,
		// Parameters will be passed to the method as a Json string.
		Json,
	}
}
