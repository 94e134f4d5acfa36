/*
 * Builds provider configuration objects and descriptions by reading custom attributes on provider
 * classes. CreateAction and CreateConnectionProperties look up a registered stored type through
 * GetStoredType, instantiate it with its parameterless constructor, and let FillOptions copy an
 * option dictionary onto its public properties, converting values through ChangeType and recursing
 * into nested dictionaries and lists. GetProviderConfiguration combines GetProviderActions,
 * GetProviderTriggers and GetProviderConnectionParameters, which reflect over each stored type's
 * properties to produce ordered property descriptions with validators, UI events, defaults and
 * ClearOn lists. The two static concurrent dictionaries are shared, per-provider-type caches that
 * GetStoredType fills on first lookup.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Devart.Obreza.Providers
{
    public static class ProviderConfigurationFactory
    {
        /// <summary>
        /// Cache keyed by provider type, mapping a lower-cased action name to its stored type;
        /// GetStoredType builds each inner dictionary once per provider type, and if two threads
        /// build it at the same time TryAdd keeps one while the other uses its own copy for that
        /// call.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Dictionary<string, Type>> storedActionTypes = new ConcurrentDictionary<Type, Dictionary<string, Type>>();
        /// <summary>
        /// Same cache shape for ConnectionPropertiesAttribute; because lookups here pass no name,
        /// only the first enumerated entry of the inner dictionary is used.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Dictionary<string, Type>> storedConnectionPropertiesTypes = new ConcurrentDictionary<Type, Dictionary<string, Type>>();

        /// <summary>
        /// Looks up the action name case-insensitively, so "SendMail" and "sendmail" resolve to the
        /// same stored type; a null options dictionary leaves every property at the value its
        /// constructor set.
        /// </summary>
        public static IActionBase CreateAction(Type providerType, string name, Dictionary<string, object> options, 
            bool throwNotSupported = true, bool checkRequired = true)
        {
            var type = GetStoredType<ProviderActionAttribute>(providerType, storedActionTypes, name);
            if (type != null)
            {
                IActionBase obj = Activator.CreateInstance(type) as IActionBase;
                if (options != null)
                    FillOptions(obj, options, checkRequired);
                return obj;
            }

            // Reached when no stored type is registered under the name, including when the name
            // was removed by an attribute with a null stored type.
            if (throwNotSupported)
                throw new NotSupportedException("This provider does not support the action \"" + name + "\" (for " + providerType.Name + " provider)");

            return null;
        }
        /// <summary>
        /// Takes no name, so the result is built from whichever connection-properties type
        /// GetStoredType returns first for the provider.
        /// </summary>
        public static IConnectionProperties CreateConnectionProperties(Type providerType, IDictionary<string, object> options, 
            bool throwNotSupported = true, bool checkRequired = true)
        {
            var type = GetStoredType<ConnectionPropertiesAttribute>(providerType, storedConnectionPropertiesTypes);
            if (type != null)
            {
                IConnectionProperties obj = Activator.CreateInstance(type) as IConnectionProperties;
                if (options != null)
                    FillOptions(obj, options, checkRequired);
                return obj;
            }

            if (throwNotSupported)
                throw new NotSupportedException("This provider does not support ConnectionProperties (for " + providerType.Name + " provider)");

            return null;
        }
        /// <summary>
        /// Options whose key matches no public instance property (compared case-insensitively), or
        /// a property lacking a getter or setter, are skipped without error.
        /// </summary>
        public static void FillOptions(this object obj, IDictionary<string, object> options, bool checkRequired = false)
        {
            var type = obj.GetType();
            var required = new List<PropertyInfo>();

            foreach (var option in options)
            {
                PropertyInfo info = type.GetProperty(option.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (info == null || !info.CanWrite || !info.CanRead)
                    continue;

                // A list of dictionaries assigned to an array property becomes an array of new
                // element instances, each filled recursively; for example two dictionaries for a
                // property of type Field[] produce a Field[2]. Nested fills pass checkRequired
                // false, so required checks run only on the top-level object.
                if (option.Value is List<Dictionary<string, object>> && info.PropertyType != typeof(List<Dictionary<object, object>>) && info.PropertyType.IsArray)
                {
                    var list = (List<Dictionary<string, object>>)option.Value;
                    var arr = Array.CreateInstance(info.PropertyType.GetElementType(), list.Count);
                    int i = 0;
                    foreach (var list_item in (List<Dictionary<string, object>>)option.Value)
                    {
                        object new_item = Activator.CreateInstance(info.PropertyType.GetElementType());

                        FillOptions(new_item, list_item, false);
                        arr.SetValue(new_item, i++);
                    }
                    info.SetValue(obj, arr);
                }
                else if (option.Value is Dictionary<string, object> && info.PropertyType != typeof(Dictionary<string, object>))
                {
                    // A nested dictionary for a non-dictionary property becomes a new instance of
                    // the property type, filled through the default checkRequired of false; a
                    // property typed Dictionary<string, object> instead falls through to
                    // ChangeType and keeps the dictionary.
                    var item = Activator.CreateInstance(info.PropertyType);
                    FillOptions(item, (Dictionary<string, object>)option.Value);
                    info.SetValue(obj, item);
                }
                else if (info.PropertyType.IsEnum)
                {     
                    // Enum values are parsed from their string form ignoring case, so "active"
                    // sets Status.Active; a null value leaves the property as it was, and an
                    // unknown name makes Enum.Parse throw.
                    if(option.Value != null)
                        info.SetValue(obj, Enum.Parse(info.PropertyType, option.Value.ToString(), true));                 
                }
                else
                    info.SetValue(obj, ChangeType(option.Value, info.PropertyType));

                // Only keys present in options reach this check, so a required property whose key
                // is absent from the dictionary is never reported.
                if (info.GetValue(obj) == null)
                {
                    var requiredAttrs = info.GetCustomAttributes(true).OfType<RequiredAttribute>();
                    // Only the first RequiredAttribute is consulted, and a property without one
                    // counts as not required.
                    bool visitableRequired = (requiredAttrs.FirstOrDefault()?.Check ?? false);
                    if (visitableRequired)
                        required.Add(info);
                }
            }

            // A required property stays in the list only while every DependOnAttribute on it
            // matches: the named property's current value must equal one of the listed values. For
            // example, Password with DependOn on AuthType listing Basic is dropped when AuthType
            // holds Token. Decrementing i after RemoveAt keeps the next entry from being skipped.
            if (checkRequired && required.Count > 0)
            {
                for (var i = 0; i < required.Count; i++)
                {
                    foreach (var depend in required[i].GetCustomAttributes(true).OfType<DependOnAttribute>().ToArray())
                    {
                        // The dependency property is looked up by its exact name with default
                        // public binding, unlike option keys, which ignore case.
                        var value = type.GetProperty(depend.Name).GetValue(obj);
                        var any = depend.Values.Any(o => Equals(value, o));
                        if (!any)
                        {
                            required.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }
                if (required.Count == 0)
                    return;
                // The parameter name of the exception lists every remaining required property,
                // joined by commas, such as "Host, Port".
                throw new ArgumentException("Invalid options", string.Join(", ", required.Select(p => p.Name)));
            }
        }

        /// <summary>
        /// For a Nullable&lt;T&gt; target, null returns default(T) and any other value is converted
        /// to the underlying type, so "5" becomes an int? holding 5; other targets go straight to
        /// Convert.ChangeType, which needs an IConvertible value.
        /// </summary>
        public static T ChangeType<T>(object value)
        {
            var type = typeof(T);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                if (value == null)
                    return default(T);

                type = Nullable.GetUnderlyingType(type);
            }
            return (T)Convert.ChangeType(value, type);
        }

        public static object ChangeType(object value, Type conversion)
        {
            var t = conversion;

            // A string for a string[] property is split on commas without trimming, so "a, b"
            // gives "a" and " b"; an empty string gives null instead of an empty array.
            if (t == typeof(string[]) && value is string)
            {
                if (string.IsNullOrEmpty((string)value))
                    return null;
                return ((string)value).Split(',');
            }

            // Nullable targets accept null directly; other values convert to the underlying type,
            // because Convert.ChangeType does not accept Nullable<T> as a target.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                if (value == null)
                    return null;

                t = Nullable.GetUnderlyingType(t);
            }

            // Handles ordinary conversions such as "42" to int; for a non-nullable value-type
            // target a null value throws rather than giving a default.
            return Convert.ChangeType(value, t);
        }

        /// <summary>
        /// The provider id is passed to the model constructor, while the three collections come
        /// from reflection over the provider type.
        /// </summary>
        public static ProviderConfigurationModel GetProviderConfiguration(string providerId, Type providerType)
        {
            return new ProviderConfigurationModel(providerId) {
                Actions = GetProviderActions(providerType),
                ConnectionParameters = GetProviderConnectionParameters(providerType),
                Triggers = GetProviderTriggers(providerType)
            };
        }

        /// <summary>
        /// Trigger attributes are processed in the order reflection returns them, with names
        /// lower-cased. A disabled attribute removes any trigger already added under that name and
        /// blocks later ones; among enabled attributes the first for a name wins.
        /// </summary>
        public static IEnumerable<ProviderTriggerDef> GetProviderTriggers(Type providerType)
        {
            var triggers = new List<ProviderTriggerDef>();
            var disabled = new List<string>();
            foreach (ProviderTriggerAttribute triggerAttr in providerType.GetCustomAttributes(typeof(ProviderTriggerAttribute), true).OfType<ProviderTriggerAttribute>())
            {
                var normalName = triggerAttr.Name.ToLower();
                if (triggerAttr.Disabled)
                {
                    triggers.RemoveAll(t => t.Name == normalName);
                    disabled.Add(normalName);
                }
                else if (!disabled.Any(n => n == normalName) && !triggers.Any(t => t.Name == normalName))
                {
                    // An enabled trigger attribute with no stored type is skipped and adds no
                    // entry.
                    var storedType = triggerAttr.StoredType;
                    if (storedType != null)
                    {
                        var triggerProperties = storedType.GetProperties();
                        var trigger = new ProviderTriggerDef(normalName, triggerAttr.DisplayName, triggerAttr.Type);
                        triggers.Add(trigger);
                        // The trigger is added before its properties are built, and the same
                        // instance is filled in afterwards.
                        trigger.Order = triggerAttr.Order;
                        trigger.RenameParameters = triggerAttr.RenameParameters;
                        trigger.ActionName = triggerAttr.ActionName;
                        var propList = new List<Tuple<TriggerPropertyDef, int>>();
                        var parameterList = new List<ProviderTriggerParameterDef>();
                        // Sequence number given to properties without OrderNumberAttribute, in
                        // reflection order starting at 0.
                        int nn = 0;
                        foreach (var propertyInfo in triggerProperties)
                        {
                            var customAttributes = propertyInfo.GetCustomAttributes(true);
                            if (customAttributes.Any(attr => attr is IgnoreAttribute))
                                continue;

                            var prop = new TriggerPropertyDef { Name = propertyInfo.Name, Type = propertyInfo.PropertyType.Name };
                                
                            // A TriggerParameterAttribute adds an entry to the trigger's parameter
                            // list in addition to the property description.
                            var parameterAttr = customAttributes.FirstOrDefault(attr => attr is TriggerParameterAttribute) as TriggerParameterAttribute;
                            if (parameterAttr != null)
                                parameterList.Add(new ProviderTriggerParameterDef(parameterAttr.Name, parameterAttr.Type, parameterAttr.InitialValue));

                            var typeAttr = customAttributes.FirstOrDefault(attr => attr is SubTypeAttribute) as SubTypeAttribute;
                            if (typeAttr != null && !string.IsNullOrEmpty(typeAttr.Name))
                                prop.Type = typeAttr.Name;

                            // OrderNumberAttribute used to describe property's order
                            var orderAttr = customAttributes.FirstOrDefault(attr => attr is OrderNumberAttribute) as OrderNumberAttribute;
                            if (orderAttr != null)
                            {
                                var num = orderAttr.Value;
                                // Explicitly ordered properties are inserted before the first
                                // entry whose order is at least theirs. For example A (unordered,
                                // 0), B (unordered, 1), then C (order 1) yield A0, C1, B1, and the
                                // stable OrderBy below keeps C ahead of B.
                                var index = propList.FindIndex(p => p.Item2 >= num);
                                if (index != -1)
                                    propList.Insert(index, new Tuple<TriggerPropertyDef, int>(prop, orderAttr.Value));
                                else
                                    propList.Add(new Tuple<TriggerPropertyDef, int>(prop, orderAttr.Value));
                            }
                            else
                                propList.Add(new Tuple<TriggerPropertyDef, int>(prop, nn++));

                            var propAttr = customAttributes.FirstOrDefault(attr => attr is PropertyAttribute) as PropertyAttribute;
                            // The client-side name comes from PropertyAttribute or else from
                            // ToCamelCase, so Api_Key becomes apiKey.
                            prop.Property = propAttr?.Property ?? propertyInfo.Name.ToCamelCase();

                            var propValidators = new List<string>();
                            // The Integer validator is added only for exactly short, int or long;
                            // nullable or byte properties do not get it.
                            if (propertyInfo.PropertyType == typeof(short) || propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(long))
                                propValidators.Add(TriggerParameterValidators.Integer);
                            if (customAttributes.Any(attr => attr is RequiredAttribute))
                                propValidators.Add(TriggerParameterValidators.Required);
                            if (customAttributes.Any(attr => attr is EmailAttribute))
                                propValidators.Add(TriggerParameterValidators.Email);
                            if (customAttributes.Any(attr => attr is UrlAttribute))
                                propValidators.Add(TriggerParameterValidators.Url);
                            if (propValidators.Count > 0)
                                prop.Validators = propValidators.ToArray();
            
                            var propOnChange = new List<string>();
                            if (customAttributes.Any(attr => attr is OnChangeChangedAttribute))
                                propOnChange.Add(TriggerPropertyUiEvent.Changed);
                            if (customAttributes.Any(attr => attr is OnChangeRequestAttribute))
                                propOnChange.Add(TriggerPropertyUiEvent.Request);
                            if (propOnChange.Count > 0)
                                prop.OnChange = propOnChange.ToArray();

                            // Enum defaults are turned into text by GetValue, using the member's
                            // ValueAttribute if present and its name otherwise; other defaults are
                            // stored unchanged.
                            if (customAttributes.FirstOrDefault(attr => attr is DefaultValueAttribute) is DefaultValueAttribute propDefaultValueAttr)
                            {
                                if (propDefaultValueAttr.Value != null
                                    && propDefaultValueAttr.Value.GetType().IsEnum)
                                {
                                    prop.DefaultValue = GetValue(propDefaultValueAttr.Value);
                                }
                                else
                                {
                                    prop.DefaultValue = propDefaultValueAttr.Value;
                                }
                            }

                            // Throws InvalidOperationException when a ClearOn entry names no
                            // public property of the stored type.
                            prop.ClearOn = GetClearOn(storedType, customAttributes);
                        }
                        // OrderBy is stable, so properties with equal order numbers keep the
                        // sequence built in propList.
                        trigger.Properties.AddRange(propList.OrderBy(t => t.Item2).Select(t => t.Item1));
                        if (parameterList.AnyExt())
                            trigger.Parameters = parameterList.ToArray();
                    }
                }
            }
            // Triggers are sorted by their Order value, and equal values keep attribute order
            // because OrderBy is stable.
            return triggers.OrderBy(t => t.Order);
        }

        /// <summary>
        /// Applies the same disable, first-wins and property-ordering rules as GetProviderTriggers,
        /// adding Resolve names and without trigger parameters.
        /// </summary>
        public static IEnumerable<ProviderActionDef> GetProviderActions(Type providerType)
        {
            var actions = new List<ProviderActionDef>();
            var disabled = new List<string>();
            foreach (ProviderActionAttribute actionAttr in providerType.GetCustomAttributes(typeof(ProviderActionAttribute), true).OfType<ProviderActionAttribute>())
            {
                var normalName = actionAttr.Name.ToLower();
                if (actionAttr.Disabled)
                {
                    actions.RemoveAll(a => a.Name == normalName);
                    disabled.Add(normalName);
                }
                else if (!disabled.Any(n => n == normalName) && !actions.Any(a => a.Name == normalName))
                {
                    var storedType = actionAttr.StoredType;
                    if (storedType != null)
                    {
                        var actionProperties = storedType.GetProperties();
                        // The result type is stored as its ToString text rather than as the value
                        // itself.
                        var action = new ProviderActionDef(normalName, actionAttr.DisplayName, actionAttr.ActionTypes,
                            actionAttr.ActionParametersTypes, actionAttr.ActionResultType.ToString());
                        actions.Add(action);
                        action.Order = actionAttr.Order;

                        var propList = new List<Tuple<ActionPropertyDef, int>>();
                        int nn = 0;
                        foreach (var propertyInfo in actionProperties)
                        {
                            var customAttributes = propertyInfo.GetCustomAttributes(true);
                            if (customAttributes.Any(attr => attr is IgnoreAttribute))
                                continue;

                            var prop = new ActionPropertyDef
                            {
                                Name = propertyInfo.Name,
                                Type = propertyInfo.PropertyType.Name,
                            };

                            // SubTypeAttribute used to define types of this class' properties
                            var typeAttr = customAttributes.FirstOrDefault(attr => attr is SubTypeAttribute) as SubTypeAttribute;
                            if (typeAttr != null && !string.IsNullOrEmpty(typeAttr.Name))
                                prop.Type = typeAttr.Name;

                            // OrderNumberAttribute used to describe property's order
                            var orderAttr = customAttributes.FirstOrDefault(attr => attr is OrderNumberAttribute) as OrderNumberAttribute;
                            if (orderAttr != null)
                            {
                                var num = orderAttr.Value;
                                var index = propList.FindIndex(p => p.Item2 >= num);
                                if (index != -1)
                                    propList.Insert(index, new Tuple<ActionPropertyDef, int>(prop, orderAttr.Value));
                                else
                                    propList.Add(new Tuple<ActionPropertyDef, int>(prop, orderAttr.Value));
                            }
                            else
                                propList.Add(new Tuple<ActionPropertyDef, int>(prop, nn++));

                            // PropertyAttribute used to define the property's name
                            var propAttr = customAttributes.FirstOrDefault(attr => attr is PropertyAttribute) as PropertyAttribute;
                            prop.Property = propAttr?.Property ?? propertyInfo.Name.ToCamelCase();

                            // ResolveAttribute used to define resolving name of this property
                            var resolveAttr = customAttributes.FirstOrDefault(attr => attr is ResolveAttribute) as ResolveAttribute;
                            // Resolve stays null for properties without ResolveAttribute.
                            prop.Resolve = resolveAttr?.Name;

                            List<string> propValidators = new List<string>();
                            if (propertyInfo.PropertyType == typeof(short) || propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(long))
                                propValidators.Add(ActionParameterValidators.Integer);
                            if (customAttributes.Any(attr => attr is RequiredAttribute))
                                propValidators.Add(ActionParameterValidators.Required);
                            if (customAttributes.Any(attr => attr is EmailAttribute))
                                propValidators.Add(ActionParameterValidators.Email);
                            if (customAttributes.Any(attr => attr is UrlAttribute))
                                propValidators.Add(ActionParameterValidators.Url);
                            if (propValidators.Count > 0)
                                prop.Validators = propValidators.ToArray();

                            List<string> propOnChange = new List<string>();
                            if (customAttributes.Any(attr => attr is OnChangeChangedAttribute))
                                propOnChange.Add(ActionPropertyUiEvent.Changed);
                            if (customAttributes.Any(attr => attr is OnChangeRequestAttribute))
                                propOnChange.Add(ActionPropertyUiEvent.Request);
                            if (propOnChange.Count > 0)
                                prop.OnChange = propOnChange.ToArray();

                            var propDefaultValueAttr = customAttributes.FirstOrDefault(attr => attr is DefaultValueAttribute) as DefaultValueAttribute;
                            if (propDefaultValueAttr != null)
                            {
                                if (propDefaultValueAttr.Value != null 
                                    && propDefaultValueAttr.Value.GetType().IsEnum)
                                {
                                    prop.DefaultValue = GetValue(propDefaultValueAttr.Value);
                                }
                                else
                                {
                                    prop.DefaultValue = propDefaultValueAttr.Value;
                                }
                            }

                            prop.ClearOn = GetClearOn(storedType, customAttributes);
                        }
                        action.Properties.AddRange(propList.OrderBy(t => t.Item2).Select(t => t.Item1));
                    }
                }
            }
            // Actions are sorted by Order, and equal values keep attribute order.
            return actions.OrderBy(t => t.Order);
        }

        /// <summary>
        /// Maps each property name listed in ClearOnAttribute to its client-side name with the same
        /// rule as prop.Property; returns null when the attribute is absent.
        /// </summary>
        private static string[] GetClearOn(Type storedType, object[] attributeArray)
        {
            var clearOnAttr = attributeArray.FirstOrDefault(attr => attr is ClearOnAttribute) as ClearOnAttribute;
            if (clearOnAttr != null)
            {
                var list = new List<string>();
                foreach (var prop in clearOnAttr.Properties)
                {
                    // The lookup is case-sensitive, so a listed name must match the declared
                    // property exactly.
                    var propInfo = storedType.GetProperty(prop);
                    if (propInfo == null)
                        throw new InvalidOperationException("ClearOn Property " + prop + " is not defined in " + storedType.FullName);
                    var propAttr = propInfo.GetCustomAttributes(true).FirstOrDefault(attr => attr is PropertyAttribute) as PropertyAttribute;
                    list.Add(propAttr?.Property ?? propInfo.Name.ToCamelCase());
                }
                return list.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Only the first ConnectionPropertiesAttribute is read; a provider without one yields
        /// null, and one with a null stored type throws. The parameters themselves come from the
        /// GetProviderConnectionParameters extension on the stored type.
        /// </summary>
        public static IEnumerable<ProviderConnectionParameter> GetProviderConnectionParameters(Type providerType)
        {
            var attr = providerType.GetCustomAttributes(typeof(ConnectionPropertiesAttribute), true).OfType<ConnectionPropertiesAttribute>().FirstOrDefault();
            if (attr == null)
                return null;

            var storedType = attr.StoredType;
            if (storedType == null)
                throw new ArgumentNullException("attriteType", "Stored type cannot be null");

            return storedType.GetProviderConnectionParameters();
        }

        /// <summary>
        /// Lower-cases only the first character and then removes every underscore, so "Api_Key"
        /// gives "apiKey" and "_id" gives "id"; null or empty input throws.
        /// </summary>
        private static string ToCamelCase(this string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("str cannot be null or empty", "str");
            return (value.First().ToString().ToLower() + value.Substring(1)).Replace("_", string.Empty);
        }

        /// <summary>
        /// Finds the enum member named by the value's ToString text; a value with no single
        /// matching member, such as a combined flags value or an undefined number, throws
        /// InvalidOperationException.
        /// </summary>
        private static string GetValue(object value)
        {
            var memInfo = value.GetType().GetMember(value.ToString()).FirstOrDefault();
            if (memInfo == null)
            {
                throw new InvalidOperationException($"Member not found. Value: {value}");
            }
            var attribute = (ValueAttribute)memInfo.GetCustomAttributes(true).FirstOrDefault(a => a is ValueAttribute);
            if (attribute != null)
            {
                // A ValueAttribute whose Value is null yields null rather than the member name.
                return attribute.Value?.ToString();
            }
            return memInfo.Name;
        }

        /// <summary>
        /// Returns the getter's result for the first matching attribute, including inherited ones,
        /// or default(TValue) when the type has none.
        /// </summary>
        private static TValue GetAttribute<TAttribute, TValue>(this Type type, Func<TAttribute, TValue> getter) where TAttribute : Attribute
        {
            if (!(type.GetCustomAttributes(typeof(TAttribute), true).FirstOrDefault() is TAttribute attr))
                return default(TValue);
            return getter(attr);
        }

        /// <summary>
        /// Builds the name-to-type map for a provider type on first request and reuses the cached
        /// copy afterwards, so attributes are read only once per provider type.
        /// </summary>
        private static Type GetStoredType<T>(Type t, ConcurrentDictionary<Type, Dictionary<string, Type>> dic, string name = null) where T : ProviderInfoAttribute
        {
            if (!dic.TryGetValue(t, out Dictionary<string, Type> tDic))
            {
                tDic = new Dictionary<string, Type>();
                // Attributes are applied in reverse reflection order, so for duplicate names the
                // entry applied last, which is the first in reflection order, wins. An attribute
                // with a null stored type removes only entries applied before it, meaning those
                // that come after it in reflection order.
                foreach (T a in t.GetCustomAttributes(typeof(T), true).OfType<T>().Reverse())
                {
                    var name1 = a.Name.ToLower();
                    if (a.StoredType == null)
                    {
                        if (tDic.ContainsKey(name1))
                            tDic.Remove(name1);
                    }
                    else
                    {
                        tDic[name1] = a.StoredType;
                    }
                }
                dic.TryAdd(t, tDic);
            }

            // Named lookups lower-case the name to match the lower-cased keys; an unknown name
            // returns null.
            if (!string.IsNullOrEmpty(name))
            {
                if (!tDic.TryGetValue(name.ToLower(), out Type type))
                    return null;
                return type;
            }
            else
            {
                // Without a name, the value of the first entry the dictionary enumerates is
                // returned, or null when no entries remain.
                if (!tDic.Any())
                    return null;
                return tDic.First().Value;
            }
        }
    }
}
