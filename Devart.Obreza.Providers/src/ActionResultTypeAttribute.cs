using System;

#pragma warning disable CS0109

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Specifies the action result type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ActionResultTypeAttribute : Attribute
	{
		private ActionResultType _value;

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionResultTypeAttribute"/> class.
		/// </summary>
		public ActionResultTypeAttribute(ActionResultType value)
		{
			Value = value;
		}

		/// <summary>
		/// Gets or sets the value of action result type.
		/// </summary>
		public ActionResultType Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
