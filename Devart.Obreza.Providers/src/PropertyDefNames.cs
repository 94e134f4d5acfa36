using System.Collections.Generic;
using System.Linq;

namespace Devart.Obreza.Providers
{
	/// <summary>The validators the editor of an action option applies.</summary>
	public static class ActionParameterValidators
	{
		public const string Integer = "number";
		public const string Required = "required";
		public const string Email = "email";
		public const string Url = "url";
	}

	/// <summary>The validators the editor of a trigger option applies.</summary>
	public static class TriggerParameterValidators
	{
		public const string Integer = ActionParameterValidators.Integer;
		public const string Required = ActionParameterValidators.Required;
		public const string Email = ActionParameterValidators.Email;
		public const string Url = ActionParameterValidators.Url;
	}

	/// <summary>The editor events an action option reacts to.</summary>
	public static class ActionPropertyUiEvent
	{
		public const string Changed = "changed";
		public const string Request = "request";
	}

	/// <summary>The editor events a trigger option reacts to.</summary>
	public static class TriggerPropertyUiEvent
	{
		public const string Changed = ActionPropertyUiEvent.Changed;
		public const string Request = ActionPropertyUiEvent.Request;
	}

	internal static class EnumerableExtensions
	{
		/// <summary>Any, also for a null sequence.</summary>
		public static bool AnyExt<T>(this IEnumerable<T> source)
		{
			return source != null && source.Any();
		}
	}
}
