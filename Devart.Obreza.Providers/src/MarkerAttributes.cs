using System;

namespace Devart.Obreza.Providers
{
	/// <summary>The option changes the schema of the action's result.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class RefreshSchemaAttribute : Attribute
	{
	}

	/// <summary>The option changes the parameters the action takes.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class RefreshParametersAttribute : Attribute
	{
	}

	/// <summary>The value is a natural number.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class NaturalAttribute : Attribute
	{
	}

	/// <summary>The value may not be null.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
	public class NotNullAttribute : Attribute
	{
	}

	/// <summary>The editor is hidden unless the user asks for all properties.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class HiddenAttribute : Attribute
	{
	}

	/// <summary>The property is not an option shown to the user.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class IgnoreAttribute : Attribute
	{
	}

	/// <summary>The value is checked as an e-mail address.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class EmailAttribute : Attribute
	{
	}

	/// <summary>The value is checked as a URL.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class UrlAttribute : Attribute
	{
	}

	/// <summary>The value is checked as an IP address.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class IpAttribute : Attribute
	{
	}

	/// <summary>The value is set by hand.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ManualAttribute : Attribute
	{
	}

	/// <summary>The editor lets the user pick several values.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class MultipleSelectConnectionParameterAttribute : Attribute
	{
	}

	/// <summary>The editor reports each change of its value.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class OnChangeChangedAttribute : Attribute
	{
	}

	/// <summary>The editor asks the provider again on each change of its value.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class OnChangeRequestAttribute : Attribute
	{
	}
}
