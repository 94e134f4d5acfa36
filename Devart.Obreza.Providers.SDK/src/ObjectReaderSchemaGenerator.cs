/*
 * Builds ObjectReaderSchema field lists in two ways. From a .NET type, it uses reflection:
 * collections are unwrapped to their item type, simple types become a single "Item" field, and
 * other types get one field per public property. From sample data, it walks the objects and reads
 * dictionary entries as named fields, so rows that come later can fill in the types of fields
 * first seen as null. Both paths add fields through AddOrUpdateField, where the first known type
 * for a name wins. ProviderActionInfo uses GetBaseParameterType and GetSchema(Type) to describe
 * provider methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.SDK
{
	/// <summary>
	/// Object schema generator.
	/// </summary>
	public static class ObjectReaderSchemaGenerator
	{
		/// <summary>
		/// Gets a schema field type for a .net type.
		/// </summary>
		/// <param name="type">Object type.</param>
		/// <returns>Schema field type.</returns>
		public static ObjectReaderFieldType TypeToObjectReaderFieldType(Type type)
		{
			// Enums report their underlying type code and so map like their integer type. Each
			// unsigned type widens to a larger signed type so its whole range fits: UInt16 becomes
			// Int32, UInt32 becomes Int64 and UInt64 becomes Double.
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.String:
					return ObjectReaderFieldType.AnsiString;
				case TypeCode.SByte:
				case TypeCode.Int16:
					return ObjectReaderFieldType.Int16;
				case TypeCode.UInt16:
				case TypeCode.Int32:
					return ObjectReaderFieldType.Int32;
				case TypeCode.UInt32:
				case TypeCode.Int64:
					return ObjectReaderFieldType.Int64;
				case TypeCode.UInt64:
				case TypeCode.Double:
					return ObjectReaderFieldType.Double;
				case TypeCode.Decimal:
					return ObjectReaderFieldType.Decimal;
				case TypeCode.Boolean:
					return ObjectReaderFieldType.Boolean;
				case TypeCode.Byte:
					return ObjectReaderFieldType.Int16;
				case TypeCode.DateTime:
					return ObjectReaderFieldType.DateTime;
				case TypeCode.Single:
					return ObjectReaderFieldType.Float;
			}
			if (type == typeof(DateTimeOffset))
			{
				return ObjectReaderFieldType.DateTimeOffset;
			}
			if (type == typeof(TimeSpan))
			{
				return ObjectReaderFieldType.Time;
			}
			if (type == typeof(byte[]))
			{
				return ObjectReaderFieldType.BinaryString;
			}
			if (type == typeof(Guid))
			{
				return ObjectReaderFieldType.Guid;
			}
			if (type == typeof(object))
			{
				return ObjectReaderFieldType.Object;
			}
			// Arrays and any IList, such as List<T>, become Array. Other enumerables that are not
			// IList reach the fallback below.
			if (type == typeof(Array) || typeof(IList).IsAssignableFrom(type))
			{
				return ObjectReaderFieldType.Array;
			}
			// Every other type ends here, including user classes. Such properties are never Object
			// or Array, so AddToSchema gives them no nested fields.
			return ObjectReaderFieldType.AnsiString;
		}

		/// <summary>
		/// Names are matched with ordinal ==, so "Id" and "id" are separate fields. An existing
		/// field keeps its type, except that Unknown is replaced by the first known type. For
		/// example, {a: null} followed by {a: 5} gives a Unknown, then Int32.
		/// </summary>
		private static ObjectReaderField AddOrUpdateField(ObjectReaderSchema schema, string name, ObjectReaderFieldType fieldType)
		{
			ObjectReaderField field = schema.Fields.FirstOrDefault(f => f.Name == name);
			if (field == null)
			{
				field = schema.Add(name, fieldType);
			}
			else if (field.Type == ObjectReaderFieldType.Unknown && fieldType != ObjectReaderFieldType.Unknown)
			{
				field.Type = fieldType;
			}
			return field;
		}

		/// <summary>
		/// Gets the base type of a parameter or result type.
		/// </summary>
		/// <param name="type">Object type.</param>
		public static Type GetBaseParameterType(Type type)
		{
			// A plain Task maps to void, which ProviderActionInfo turns into a null result schema.
			if (type == typeof(Task))
			{
				return typeof(void);
			}

			// Task<T> has Task as its direct base, so T is unwrapped recursively. For example,
			// Task<List<Order>> becomes List<Order> and then Order.
			if (type.BaseType == typeof(Task))
			{
				return GetBaseParameterType(type.GenericTypeArguments[0]);
			}

			// Because && binds tighter than ||, IList types are always unwrapped. Other
			// enumerables are unwrapped unless IsSimpleType accepts them. The item type is the
			// array element type, or else the last generic argument (V for a Dictionary<K,V>), or
			// else object.
			if (typeof(IList).IsAssignableFrom(type)
				|| typeof(IEnumerable).IsAssignableFrom(type) && !type.IsSimpleType())
			{
				var genTypes = type.GetGenericArguments();
				var itemType = type.IsArray ? type.GetElementType()
					: genTypes.Length > 0 ? genTypes[genTypes.Length - 1] : typeof(object);
				return GetBaseParameterType(itemType);
			}

			// For example, int? yields int.
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				return Nullable.GetUnderlyingType(type);
			}

			return type;
		}

		/// <summary>
		/// Adds fields, nested fields, etc. for the type to a schema.
		/// </summary>
		/// <param name="schema">Source schema.</param>
		/// <param name="type">Object type.</param>
		public static void AddToSchema(ObjectReaderSchema schema, Type type)
		{
			// Uses the same unwrapping rule as GetBaseParameterType, so the fields describe one
			// item of the collection rather than the collection itself.
			if (typeof(IList).IsAssignableFrom(type)
				|| typeof(IEnumerable).IsAssignableFrom(type) && !type.IsSimpleType())
			{
				var tArguments = type.GetGenericArguments();
				var tArgument = type.IsArray ? type.GetElementType()
					: tArguments.Length > 0 ? tArguments[tArguments.Length - 1] : typeof(object);
				AddToSchema(schema, tArgument);
			}
			else if (typeof(IDictionary).IsAssignableFrom(type))
			{
				var fieldType = TypeToObjectReaderFieldType(type.GetGenericArguments()[1]);
				AddOrUpdateField(schema, "Item", fieldType);
			}
			else if (type.IsSimpleType())
			{
				var fieldType = TypeToObjectReaderFieldType(type);
				AddOrUpdateField(schema, "Item", fieldType);
			}
			else
			{
				// Only object-typed and collection-typed properties recurse into Nested. For a
				// List<Address> property, the recursion unwraps to Address and adds its properties
				// under that field.
				foreach (var property in type.GetProperties())
				{
					var fieldType = TypeToObjectReaderFieldType(property.PropertyType);
					var field = AddOrUpdateField(schema, property.Name, fieldType);
					if (field != null && fieldType == ObjectReaderFieldType.Object
						|| fieldType == ObjectReaderFieldType.Array)
					{
						AddToSchema(field.Nested, property.PropertyType);
					}
				}
			}
		}

		/// <summary>
		/// Gets a schema for the type definition.
		/// </summary>
		public static ObjectReaderSchema GetSchema(Type type)
		{
			// A null type gives a null schema, not an empty one.
			if (type == null)
				return null;
			var schema = new ObjectReaderSchema();
			AddToSchema(schema, type);
			return schema;
		}

		private static void AddToSchema(ObjectReaderSchema schema, object current)
		{
			if (current == null)
			{
				return;
			}
			var type = current.GetType();
			// Items are read only up to the first non-null one, because null items return without
			// adding fields. For [null, x, y], only x shapes the schema.
			if (typeof(IList).IsAssignableFrom(type))
			{
				var enumerator = (current as IEnumerable)?.GetEnumerator();
				while (enumerator != null && enumerator.MoveNext())
				{
					AddToSchema(schema, enumerator.Current);
					if (enumerator.Current != null)
					{
						break;
					}
				}
			}
			else if (typeof(IDictionary).IsAssignableFrom(type))
			{
				// Generic dictionaries enumerate KeyValuePair entries, which the next branch
				// handles, so each key becomes a field name. Every entry is read, not just the
				// first.
				var enumerator = (current as IEnumerable)?.GetEnumerator();
				while (enumerator != null && enumerator.MoveNext())
				{
					AddToSchema(schema, enumerator.Current);
				}
			}
			else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
			{
				var properties = type.GetProperties();
				var name = properties[0].GetValue(current).ToString();
				var value = properties[1].GetValue(current);
				// A null value records the key as Unknown, so a later row with a value can set the
				// type.
				if (value != null)
				{
					var fieldType = TypeToObjectReaderFieldType(value.GetType());
					var field = AddOrUpdateField(schema, name, fieldType);
					if (fieldType == ObjectReaderFieldType.Array || fieldType == ObjectReaderFieldType.Object)
					{
						AddToSchema(field.Nested, value);
					}
				}
				else
				{
					AddOrUpdateField(schema, name, ObjectReaderFieldType.Unknown);
				}
			}
			else if (type.IsSimpleType())
			{
				var fieldType = TypeToObjectReaderFieldType(type);
				AddOrUpdateField(schema, "Item", fieldType);
			}
			else
			{
				// Reads property values of the instance. A null nested value returns early and
				// leaves that field's Nested empty.
				foreach (var property in type.GetProperties())
				{
					var fieldType = TypeToObjectReaderFieldType(property.PropertyType);
					var field = AddOrUpdateField(schema, property.Name, fieldType);
					if (field != null && fieldType == ObjectReaderFieldType.Object
						|| fieldType == ObjectReaderFieldType.Array)
					{
						AddToSchema(field.Nested, property.GetValue(current));
					}
				}
			}
		}

		/// <summary>
		/// Gets a schema for the source data.
		/// </summary>
		/// <param name="data">Source data.</param>
		public static ObjectReaderSchema GetSchema(IEnumerable<object> data)
		{
			// Null data gives a null schema. An empty sequence gives a schema with no fields.
			if (data == null)
			{
				return null;
			}
			var schema = new ObjectReaderSchema();
			foreach (var current in data)
			{
				AddToSchema(schema, current);
			}
			// Any field still Unknown here had a null value in every row that was read, and is
			// remapped to AnsiString.
			schema.RemapFields(ObjectReaderFieldType.Unknown, ObjectReaderFieldType.AnsiString);
			return schema;
		}
	}
}
