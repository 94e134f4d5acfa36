// Stand-in (not the maker's code) for the maker's designer description attribute: names the resource string that
// describes a component or property in a designer; nothing at run time reads it.
using System;
using System.ComponentModel;

namespace Devart.Common
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class ResDescriptionAttribute : DescriptionAttribute
	{
		public ResDescriptionAttribute(string resourceName)
			: base(resourceName)
		{
			ResourceName = resourceName;
		}

		public string ResourceName { get; }
	}
}
