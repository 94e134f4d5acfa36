using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Marks an option that must have a value; <see cref="Check"/> false lists it as required without
	/// refusing an action that leaves it empty.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class RequiredAttribute : Attribute
	{
		public RequiredAttribute()
			: this(true)
		{
		}

		public RequiredAttribute(bool check)
		{
			Check = check;
		}

		public bool Check { get; }
	}
}
