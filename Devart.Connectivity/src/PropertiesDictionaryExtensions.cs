/*
 * Reads typed values out of a string-keyed property dictionary. Get, GetOrDefault and TryGet each
 * look up the key and pass the stored object to TryCast. TryCast converts the object and reports
 * ordinary conversion errors as false instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Devart.Connectivity
{
    public static class PropertiesDictionaryExtensions
    {
        public static bool TryGet<T>(this IDictionary<string, object> parameters, string key, out T value)
        {
            object obj;
            if (parameters.TryGetValue(key, out obj))
            {
                return TryCast(obj, out value);
            }
            else
            {
                value = default(T);
                return false;
            }
        }

        public static T Get<T>(this IDictionary<string, object> parameters, string key, string errorMsg = null)
        {
            T value;
            if (!TryGet(parameters, key, out value))
                throw new ArgumentException(errorMsg ?? string.Format("Property '{0}' is not found or has invalid value.", key));

            return value;
        }

        public static T GetOrDefault<T>(this IDictionary<string, object> parameters, string key, T defaultValue = default(T))
        {
            T value;
            // The default is also returned when the key exists but its value cannot be converted.
            if (!TryGet(parameters, key, out value))
                value = defaultValue;

            return value;
        }

        private static bool TryCast<T>(object obj, out T value)
        {
            var type = typeof(T);

            // A stored null counts as found only for reference types other than string. For
            // example, object gives true, while string, int and int? give false.
            if (obj == null)
            {
                value = default(T);
                return !type.IsValueType && type != typeof(string);
            }

            try
            {
                if (type.IsEnum)
                {
                    // Enum names are matched ignoring case, so "red" matches a member named Red.
                    // Other values are taken as they are when already of type T, or converted from
                    // a number with Enum.ToObject.
                    if (obj is string)
                    {
                        value = (T)Enum.Parse(type, (string)obj, true);
                        return true;
                    }
                    value = obj is T ? (T)obj : (T)Enum.ToObject(type, obj);
                    return true;
                }
                else
                {
                    // Nullable targets convert to their underlying type, so the string "42"
                    // becomes 42 for int?.
                    value = (T)Convert.ChangeType(obj, Nullable.GetUnderlyingType(type) ?? type);
                    return true;
                }
            }
            catch (Exception exception)
            {
                // Only these conversion failures turn into a false result; any other exception
                // propagates.
                if (!(exception is InvalidCastException || exception is FormatException
                      || exception is OverflowException || exception is ArgumentException)) throw;
            }

            value = default(T);
            return false;
        }
    }
}
