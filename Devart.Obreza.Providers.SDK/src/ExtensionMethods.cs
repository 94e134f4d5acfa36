/*
 * Reflection helpers: one awaits a method invoked by reflection and returns its result, and the
 * other decides whether a type is read as a single value.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.SDK
{
    public static class ExtensionMethods
    {
        public async static Task<object> InvokeAsync(
            this MethodInfo @this, object obj, params object[] parameters)
        {
            dynamic awaitable = @this.Invoke(obj, parameters);
            await awaitable;
            dynamic awaiter = awaitable.GetAwaiter();
            // A plain Task's awaiter has a void GetResult, which yields null here, while a Task<T>
            // yields its T result. A method that returns nothing awaitable fails at the await at
            // run time.
            if (((object)awaiter).GetType().GetMethod("GetResult").ReturnType == typeof(void))
            {
                return null;
            }
            return awaiter.GetResult();
        }

        public static bool IsSimpleType(this Type type)
        {
            // A Nullable<T> is judged by its T, so int? counts as simple, while DateTime and Guid
            // do not.
            if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                return IsSimpleType(type.GetGenericArguments()[0]);
            }
            return type.IsPrimitive
                   || type.IsEnum
                    || type.Equals(typeof(string))
                    || type.Equals(typeof(decimal));
        }
    }
}
