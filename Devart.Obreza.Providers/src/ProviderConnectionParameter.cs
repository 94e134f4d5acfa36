namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Represents a connection parameter definition for rendering a connection parameter proper edit control.
	/// </summary>
	public class ProviderConnectionParameter
	{
		string name;
		string type;
		int order;
		bool advanced;
		string classList;
		string property;
		string[] validators;
		ProviderConnectionParameterValue[] values;
		object defaultValue;
		string tooltip;
		bool manual;
		bool hidden;
		ProviderConnectionParameterDependOn[] dependOn;
		string resolve;
		string[] resolveOn;
		string paramsFunc;
		string[] clearOn;
		string locals;
		string oauthTokenName;
		string oauthProvider;
		string oauthProviderName;
		string oauthProviderIcon;
		string oauthParamsFunc;
		string oauthResultFunc;
		string[] oauthRequired;

		/// <summary>
		/// The text shown next to the property editor.
		/// </summary>
		public string Name
		{
			get => name;
			set => name = value;
		}

		/// <summary>
		/// The property editor type.
		/// </summary>
		public string Type
		{
			get => type;
			set => type = value;
		}

		/// <summary>
		/// The property editor position.
		/// </summary>
		public int Order
		{
			get => order;
			set => order = value;
		}

		/// <summary>
		/// Whether the value is considered advanced.
		/// </summary>
		public bool Advanced
		{
			get => advanced;
			set => advanced = value;
		}

		/// <summary>
		/// A list of available classes for the class list property editor.
		/// </summary>
		public string ClassList
		{
			get => classList;
			set => classList = value;
		}

		/// <summary>
		/// A connection property name.
		/// </summary>
		public string Property
		{
			get => property;
			set => property = value;
		}

		/// <summary>
		/// A list of validator names to apply to the property value.
		/// </summary>
		public string[] Validators
		{
			get => validators;
			set => validators = value;
		}

		/// <summary>
		/// A list of predefined values for an enum property editor.
		/// </summary>
		public ProviderConnectionParameterValue[] Values
		{
			get => values;
			set => values = value;
		}

		/// <summary>
		/// A default value for the editor.
		/// </summary>
		public object DefaultValue
		{
			get => defaultValue;
			set => defaultValue = value;
		}

		/// <summary>
		/// A tooltip description for the editor.
		/// </summary>
		public string Tooltip
		{
			get => tooltip;
			set => tooltip = value;
		}

		/// <summary>
		/// Whether this parameter value set manually.
		/// </summary>
		public bool Manual
		{
			get => manual;
			set => manual = value;
		}

		/// <summary>
		/// Whether the editor should be hidden in the default mode.
		/// </summary>
		public bool Hidden
		{
			get => hidden;
			set => hidden = value;
		}

		/// <summary>
		/// The list of property value conditions that the editor should follow.
		/// </summary>
		public ProviderConnectionParameterDependOn[] DependOn
		{
			get => dependOn;
			set => dependOn = value;
		}

		/// <summary>
		/// The correct value resolver name.
		/// </summary>
		public string Resolve
		{
			get => resolve;
			set => resolve = value;
		}

		/// <summary>
		/// The names of properties' value changes which the resolver must resolve on.
		/// </summary>
		public string[] ResolveOn
		{
			get => resolveOn;
			set => resolveOn = value;
		}

		/// <summary>
		/// The name of a backend function that enhances parameters that the resolver may use.
		/// </summary>
		public string ParamsFunc
		{
			get => paramsFunc;
			set => paramsFunc = value;
		}

		/// <summary>
		/// A list of properties to reset when the control's value is equal to this one.
		/// </summary>
		public string[] ClearOn
		{
			get => clearOn;
			set => clearOn = value;
		}

		/// <summary>
		/// The name of a method, located on the <see cref="UIGenerator"/> of a connection activity page, 
		/// which provides a local resource set for this control.
		/// </summary>
		public string Locals
		{
			get => locals;
			set => locals = value;
		}

		/// <summary>
		/// The name of a connection property to store a stringified oauth token.
		/// </summary>
		public string OAuthTokenName
		{
			get => oauthTokenName;
			set => oauthTokenName = value;
		}

		/// <summary>
		/// An oauth provider name.
		/// </summary>
		public string OAuthProvider
		{
			get => oauthProvider;
			set => oauthProvider = value;
		}

		/// <summary>
		/// An oauth provider display name.
		/// </summary>
		public string OAuthProviderName
		{
			get => oauthProviderName;
			set => oauthProviderName = value;
		}

		/// <summary>
		/// An oauth provider icon.
		/// </summary>
		public string OAuthProviderIcon
		{
			get => oauthProviderIcon;
			set => oauthProviderIcon = value;
		}

		/// <summary>
		/// The name of the backend function that provides additional OAuth token request parameters.
		/// </summary>
		public string OAuthParamsFunc
		{
			get => oauthParamsFunc;
			set => oauthParamsFunc = value;
		}

		/// <summary>
		/// The name of the backend function that provides the OAuth request result interpretator.
		/// </summary>
		public string OAuthResultFunc
		{
			get => oauthResultFunc;
			set => oauthResultFunc = value;
		}

		/// <summary>
		/// A list of connection parameter display names that are required to request an OAuth token.
		/// </summary>
		public string[] OAuthRequired
		{
			get => oauthRequired;
			set => oauthRequired = value;
		}
	}
}
