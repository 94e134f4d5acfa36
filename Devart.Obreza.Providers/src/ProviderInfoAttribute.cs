using System;
using System.Linq;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The base of the attributes that list on a provider class the types it works with (actions,
	/// connection properties): the stored type, the name it is found by, and what it takes and gives.
	/// An entry with no stored type takes the name off the list.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public abstract class ProviderInfoAttribute : Attribute
	{
		private bool? disabled;

		protected ProviderInfoAttribute(Type storedType, string name, ActionType[] actionTypes, ActionParametersType[] actionParametersTypes, ActionResultType actionResultType)
		{
			StoredType = storedType;
			Name = name;
			ActionTypes = actionTypes ?? new ActionType[0];
			ActionParametersTypes = actionParametersTypes ?? new ActionParametersType[0];
			ActionResultType = actionResultType;
		}

		public Type StoredType { get; }

		public string Name { get; }

		public string DisplayName { get; set; }

		public ActionType[] ActionTypes { get; set; }

		public ActionParametersType[] ActionParametersTypes { get; set; }

		public ActionResultType ActionResultType { get; set; }

		public int Order { get; set; }

		/// <summary>
		/// An internal entry is run by the program itself and not offered to the user.
		/// </summary>
		public bool Internal { get; set; }

		public bool Disabled
		{
			get { return disabled ?? StoredType == null; }
			set { disabled = value; }
		}

		protected static TAttribute GetTypeAttribute<TAttribute>(Type type) where TAttribute : Attribute
		{
			return type?.GetCustomAttributes(typeof(TAttribute), true).OfType<TAttribute>().FirstOrDefault();
		}
	}
}
