/*
 * Builds the connection-form editor descriptions by reflecting over the public properties of a
 * type that implements IConnectionProperties. Each property not marked Browsable(false) becomes
 * one ProviderConnectionParameter. Its editor type, enum choices, validators, default, visibility
 * conditions, resolver and OAuth settings are read from the property's attributes. ClearOn,
 * DependOn and ResolveOn refer to other properties of the same type, and those names are converted
 * exactly as the parameter's own Property is, so the references match the Property values in the
 * list. The result is sorted by Order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Provides extension methods dealing with <see cref="ProviderConnectionParameter"/>.
	/// </summary>
	public static class ProviderConnectionParameterExtensions
	{
		/// <summary>
		/// Gets the connection parameters definitions from specified <paramref name="connectionPropertiesType"/> properties.
		/// </summary>
		public static List<ProviderConnectionParameter> GetProviderConnectionParameters(this Type connectionPropertiesType)
		{
			// Only types implementing IConnectionProperties are accepted; any other type raises
			// NotSupportedException before any property is read.
			if (!typeof(IConnectionProperties).IsAssignableFrom(connectionPropertiesType))
				throw new NotSupportedException($"{connectionPropertiesType.Name} doesn't implement {nameof(IConnectionProperties)} interface.");
			var parameters = new List<ProviderConnectionParameter>();
			foreach(var pinfo in connectionPropertiesType.GetProperties())
			{
				var attrs = pinfo.GetCustomAttributes(true);
				// A property is skipped only when it carries a BrowsableAttribute set to false; a
				// property with no such attribute is listed.
				if(attrs.Any(x => x is BrowsableAttribute) && !((BrowsableAttribute)attrs.First(x => x is BrowsableAttribute)).Browsable)
					continue;
				var parameter = new ProviderConnectionParameter();
				// The parameter is added before it is filled; the list holds the reference, so
				// every assignment below still shows in the result.
				parameters.Add(parameter);
				var displayAttr = (DisplayAttribute)attrs.FirstOrDefault(x => x is DisplayAttribute);
				// Without a DisplayAttribute text, the CLR property name is shown.
				parameter.Name = displayAttr?.Text ?? pinfo.Name;
				var propertyAttr = (PropertyAttribute)attrs.FirstOrDefault(x => x is PropertyAttribute);
				// Without a PropertyAttribute the name is derived: Use_Ssl becomes use_Ssl once
				// the first letter is lowered, then useSsl once underscores are removed.
				parameter.Property = propertyAttr?.Property ?? pinfo.Name.ToParameterNameString();
				var orderAttr = (OrderNumberAttribute)attrs.FirstOrDefault(x => x is OrderNumberAttribute);
				// A property without an OrderNumberAttribute gets order 0, so it sorts before any
				// positive order.
				parameter.Order = orderAttr?.Value ?? 0;
				if(attrs.Any(x => x is AdvancedAttribute))
					parameter.Advanced = true;
				var classListAttr = (ClassListAttribute)attrs.FirstOrDefault(x => x is ClassListAttribute);
				parameter.ClassList = classListAttr?.Value;
				// The editor type comes from the first match: class list, then multiple select,
				// then bool, then enum, else the resolved default string; SubTypeAttribute below
				// can still replace it.
				if(attrs.Any(x => x is ClassListAttribute))
					parameter.Type = "class-list";
				else if(attrs.Any(x => x is MultipleSelectConnectionParameterAttribute))
					parameter.Type = "multiple-select";
				else if(pinfo.PropertyType == typeof(bool))
					parameter.Type = "bool";
				else if(pinfo.PropertyType.IsEnum)
				{
					var values = new List<ProviderConnectionParameterValue>();
					// For an enum, the public static members are its named constants, and each
					// browsable one becomes a choice.
					foreach(var field in pinfo.PropertyType.GetMembers(BindingFlags.Public | BindingFlags.Static))
					{
						var fieldAttrs = field.GetCustomAttributes(true);
						if(fieldAttrs.Any(x => x is BrowsableAttribute) && !((BrowsableAttribute)fieldAttrs.First(x => x is BrowsableAttribute)).Browsable)
							continue;
						var fieldDisplayAttr = (DisplayAttribute)fieldAttrs.FirstOrDefault(x => x is DisplayAttribute);
						var fieldValueAttr = (ValueAttribute)fieldAttrs.FirstOrDefault(x => x is ValueAttribute);
						// The choice value is the ValueAttribute's value as a string, or else the
						// member name; a ValueAttribute holding null gives a null Value. The
						// display text falls back to the member name.
						values.Add(new ProviderConnectionParameterValue
						{
							Value = fieldValueAttr == null ? field.Name : fieldValueAttr.Value?.ToString(),
							DisplayName = fieldDisplayAttr?.Text ?? field.Name
						});
					}
					parameter.Type = "enum";
					parameter.Values = values.ToArray();
				}
				else
					parameter.Type = StringResolver.ResolveString(-120104066);
				{
					// SubTypeAttribute overrides editor type defined by above code.
					var subType = (SubTypeAttribute)attrs.FirstOrDefault(x => x is SubTypeAttribute);
					// The enclosing braces belong to no branch, so this step and every step below
					// apply to each listed property, whatever editor type was picked.
					if(subType != null)
						parameter.Type = subType.Name;
					var validators = new List<string>();
					// Only short, int and long get the number validator; byte, decimal, double and
					// other numeric types get none.
					if(pinfo.PropertyType == typeof(short) || pinfo.PropertyType == typeof(int) || pinfo.PropertyType == typeof(long))
						validators.Add("number");
					if(attrs.Any(x => x is RequiredAttribute))
						validators.Add("required");
					if(attrs.Any(x => x is EmailAttribute))
						validators.Add("email");
					if(attrs.Any(x => x is IpAttribute))
						validators.Add("ip");
					// Validators stays null rather than an empty array when no validator applies.
					if(validators.Count > 0)
						parameter.Validators = validators.ToArray();
					var defaultValueAttr = (DefaultValueAttribute)attrs.FirstOrDefault(x => x is DefaultValueAttribute);
					if(defaultValueAttr != null)
					{
						// An enum default is turned into the same string its enum choice gets as
						// Value, so the default matches a choice; other defaults, null included,
						// pass through unchanged.
						if(defaultValueAttr.Value != null && defaultValueAttr.Value.GetType().IsEnum)
							parameter.DefaultValue = ToParameterNameString(defaultValueAttr.Value);
						else
							parameter.DefaultValue = defaultValueAttr.Value;
					}
					if(attrs.Any(x => x is ManualAttribute))
						parameter.Manual = true;
					if(attrs.Any(x => x is HiddenAttribute))
						parameter.Hidden = true;
					var descriptionAttr = (DescriptionAttribute)attrs.FirstOrDefault(x => x is DescriptionAttribute);
					if(descriptionAttr != null)
						parameter.Tooltip = descriptionAttr.Description;
					var clearOnAttr = (ClearOnAttribute)attrs.FirstOrDefault(x => x is ClearOnAttribute);
					if(clearOnAttr != null)
					{
						var clearOnPropertyNames = new List<string>();
						// Each name must be a public property of the same type, or
						// InvalidOperationException is thrown. A found property is stored under
						// its parameter name, not its CLR name.
						foreach(var clearOnPropertyName in clearOnAttr.Properties)
						{
							var clearOnProp = connectionPropertiesType.GetProperty(clearOnPropertyName);
							if(clearOnProp == null)
								throw new InvalidOperationException($"Invalid property name: {clearOnPropertyName}.");
							var propAttr = (PropertyAttribute)clearOnProp.GetCustomAttributes(true).FirstOrDefault(x => x is PropertyAttribute);
							clearOnPropertyNames.Add(propAttr?.Property ?? clearOnProp.Name.ToParameterNameString());
						}
						parameter.ClearOn = clearOnPropertyNames.ToArray();
					}
					var dependOn = new List<ProviderConnectionParameterDependOn>();
					// Every DependOnAttribute is used, not only the first, and each one gives one
					// condition.
					foreach(var dependOnAttr in attrs.OfType<DependOnAttribute>())
					{
						// With values given, the named property must exist, and enum values are
						// converted to their choice strings.
						if(dependOnAttr.Values != null && dependOnAttr.Values.Length > 0)
						{
							var dependOnProp = connectionPropertiesType.GetProperty(dependOnAttr.Name);
							if(dependOnProp == null)
								throw new InvalidOperationException($"Invalid property name: {dependOnAttr.Name}.");
							var dependOnPropertyName = ((PropertyAttribute)dependOnProp.GetCustomAttributes(true).FirstOrDefault(x => x is PropertyAttribute))?.Property ?? dependOnProp.Name.ToParameterNameString();
							var dependOnValues = new List<object>();
							foreach(var dependOnValue in dependOnAttr.Values)
							{
								if(dependOnValue != null && dependOnValue.GetType().IsEnum)
									dependOnValues.Add(ToParameterNameString(dependOnValue));
								else
									dependOnValues.Add(dependOnValue);
							}
							if(dependOnValues.Count > 0)
								dependOn.Add(new ProviderConnectionParameterDependOn { Property = dependOnPropertyName, Values = dependOnValues.ToArray() });
						}
						else
						{
							// Without values the lookup is lenient: an unknown name is kept as
							// written instead of throwing, and the condition has no Values.
							var dependOnProp = connectionPropertiesType.GetProperty(dependOnAttr.Name);
							var dependOnPropertyName = ((PropertyAttribute)dependOnProp?.GetCustomAttributes(true).FirstOrDefault(x => x is PropertyAttribute))?.Property ?? dependOnProp?.Name.ToParameterNameString() ?? dependOnAttr.Name;
							dependOn.Add(new ProviderConnectionParameterDependOn { Property = dependOnPropertyName });
						}
					}
					// DependOn is null, not an empty array, when there are no conditions.
					parameter.DependOn = dependOn.Count > 0 ? dependOn.ToArray() : null;
					var resolveAttr = (ResolveAttribute)attrs.FirstOrDefault(x => x is ResolveAttribute);
					if(resolveAttr != null)
						parameter.Resolve = resolveAttr.Name;
					var resolveOnAttr = (ResolveOnAttribute)attrs.FirstOrDefault(x => x is ResolveOnAttribute);
					if(resolveOnAttr != null)
					{
						var resolveOnPropertyNames = new List<string>();
						// Names resolve the same way as for ClearOn: unknown names throw, and
						// found ones are stored under their parameter names.
						foreach(var resolveOnPropertyName in resolveOnAttr.Properties)
						{
							var resolveOnProp = connectionPropertiesType.GetProperty(resolveOnPropertyName);
							if(resolveOnProp == null)
								throw new InvalidOperationException($"Invalid property name: {resolveOnPropertyName}.");
							var propAttr = (PropertyAttribute)resolveOnProp.GetCustomAttributes(true).FirstOrDefault(x => x is PropertyAttribute);
							resolveOnPropertyNames.Add(propAttr?.Property ?? resolveOnProp.Name.ToParameterNameString());
						}
						parameter.ResolveOn = resolveOnPropertyNames.ToArray();
					}

					var oauthAttr = (OAuthAttribute)attrs.FirstOrDefault(x => x is OAuthAttribute);
					if(oauthAttr != null)
					{
						parameter.OAuthTokenName = oauthAttr.TokenName;
						parameter.OAuthProvider = oauthAttr.Provider;
						// A null or empty Required list leaves OAuthRequired unset.
						if(oauthAttr.Required?.Length > 0)
						{
							var oauthRequired = new List<string>();
							foreach(var requiredPropertyName in oauthAttr.Required)
							{
								var requiredProp = connectionPropertiesType.GetProperty(requiredPropertyName);
								if(requiredProp == null)
									throw new InvalidOperationException($"Invalid property name: {requiredPropertyName}.");
								var requiredAttrs = requiredProp.GetCustomAttributes(true);
								var requiredDisplayAttr = (DisplayAttribute)requiredAttrs.FirstOrDefault(x => x is DisplayAttribute);
								// Unlike ClearOn and ResolveOn, required properties are listed by
								// display text (or CLR name), not by parameter name.
								oauthRequired.Add(requiredDisplayAttr?.Text ?? requiredProp.Name);
							}
							parameter.OAuthRequired = oauthRequired.ToArray();
						}
						// The optional OAuth strings are copied only when non-empty, so empty ones
						// stay null.
						if(!string.IsNullOrEmpty(oauthAttr.ParamsFuncScript))
							parameter.OAuthParamsFunc = oauthAttr.ParamsFuncScript;
						if(!string.IsNullOrEmpty(oauthAttr.ResultFuncScript))
							parameter.OAuthResultFunc = oauthAttr.ResultFuncScript;
						if(!string.IsNullOrEmpty(oauthAttr.ProviderIcon))
							parameter.OAuthProviderIcon = oauthAttr.ProviderIcon;
						if(!string.IsNullOrEmpty(oauthAttr.ProviderName))
							parameter.OAuthProviderName = oauthAttr.ProviderName;
					}
				}
			}
			// OrderBy is stable, so parameters with equal Order keep the order GetProperties
			// returned them in.
			return parameters.OrderBy(x => x.Order).ToList();
		}

		/// <summary>
		/// Converts a property name to a name with a leading lowercase letter and without underscores.
		/// For example, <c>ReadOnly</c> converts to <c>readOnly</c>.
		/// </summary>
		static string ToParameterNameString(this string value)
		{
			// Null or empty input throws ArgumentException. For a single letter, Substring(1) is
			// empty, so X becomes x.
			if(string.IsNullOrEmpty(value))
				throw new ArgumentException($"{nameof(value)} is null or empty", nameof(value));
			return (value.First().ToString().ToLower() + value.Substring(1)).Replace("_", string.Empty);
		}

		/// <summary>
		/// Converts an enum value to the value of its <see cref="ValueAttribute"/>, or to the enum member name when there is none.
		/// </summary>
		static string ToParameterNameString(object value)
		{
			// The member is found by the value's ToString text. A value that is not one named
			// constant, such as an undefined number whose text is 5, matches no member and throws
			// InvalidOperationException. The value must not be null.
			var member = value.GetType().GetMember(value.ToString()).FirstOrDefault();
			if(member == null)
				throw new InvalidOperationException($"Cannot find the enum value {value}");
			var valueAttr = (ValueAttribute)member.GetCustomAttributes(true).FirstOrDefault(x => x is ValueAttribute);
			// A ValueAttribute wins even when its value is null, so null is returned rather than
			// the member name.
			if(valueAttr != null)
				return valueAttr.Value?.ToString();
			return member.Name;
		}
	}
}
