using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The name of an action shown to the user.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ActionDisplayNameAttribute : Attribute
	{
		public ActionDisplayNameAttribute(string displayName)
		{
			DisplayName = displayName;
		}

		public string DisplayName { get; }
	}
}
