/*
 * Class-level attribute that holds the action types passed to its constructor, exposed and
 * replaceable through Value.
 */
using System;

#pragma warning disable CS0109

namespace Devart.Obreza.Providers
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ActionTypeAttribute : Attribute
	{
		private ActionType[] _value; 

		public ActionTypeAttribute(params ActionType[] value)
		{
			Value = value;
		}

		public ActionType[] Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
