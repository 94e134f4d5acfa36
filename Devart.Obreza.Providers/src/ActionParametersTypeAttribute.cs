/*
 * Class-level attribute that holds the action parameter kinds given to its constructor.
 */
using System;

#pragma warning disable CS0109

namespace Devart.Obreza.Providers
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ActionParametersTypeAttribute : Attribute
	{
		private ActionParametersType[] _value;

		/// <summary>
		/// Called with no arguments, params supplies an empty array.
		/// </summary>
		public ActionParametersTypeAttribute(params ActionParametersType[] value)
		{
			Value = value;
		}

		public ActionParametersType[] Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
