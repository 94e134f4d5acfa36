using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// Reads a filter of a query model as the class its "type" names: a group or a condition.
	/// </summary>
	public class FilterConverter : JsonConverter
	{
		public override bool CanWrite => false;

		public override bool CanConvert(Type objectType) => typeof(FilterDto).IsAssignableFrom(objectType);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;
			var json = JObject.Load(reader);
			var type = DtoJsonConverterUtils.GetType<FilterType>(json);
			FilterDto filter;
			if (type == FilterType.Group || (type == null && json.Property("items", StringComparison.OrdinalIgnoreCase) != null))
				filter = new FilterGroupDto();
			else if (type == FilterType.Condition || objectType.IsAbstract)
				filter = new FieldConditionDto();
			else
				filter = (FilterDto)Activator.CreateInstance(objectType);
			using (var jsonReader = json.CreateReader())
				serializer.Populate(jsonReader, filter);
			return filter;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Reads an expression of a query model as the class its "type" names: a column, a function, a constant or a parameter.
	/// </summary>
	public class ExpressionConverter : JsonConverter
	{
		public override bool CanWrite => false;

		public override bool CanConvert(Type objectType) => typeof(ExpressionDto).IsAssignableFrom(objectType);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;
			var json = JObject.Load(reader);
			ExpressionDto expression;
			switch (DtoJsonConverterUtils.GetType<ExpressionType>(json))
			{
				case ExpressionType.Column: expression = new ColumnRefDto(); break;
				case ExpressionType.Function: expression = new FunctionDto(); break;
				case ExpressionType.Constant: expression = new ConstantDto(); break;
				case ExpressionType.Parameter: expression = new ParameterDto(); break;
				default:
					if (objectType.IsAbstract)
						throw new JsonSerializationException("The expression has no type.");
					expression = (ExpressionDto)Activator.CreateInstance(objectType);
					break;
			}
			using (var jsonReader = json.CreateReader())
				serializer.Populate(jsonReader, expression);
			return expression;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Writes a filter type by its name in camel case; reads a name (any case) or a number.
	/// </summary>
	public class FilterTypeConverter : EnumNameConverter<FilterType>
	{
	}

	/// <summary>
	/// Writes an expression type by its name in camel case; reads a name (any case) or a number.
	/// </summary>
	public class ExpressionTypeConverter : EnumNameConverter<ExpressionType>
	{
	}

	public abstract class EnumNameConverter<TEnum> : JsonConverter where TEnum : struct
	{
		public override bool CanConvert(Type objectType) => objectType == typeof(TEnum) || objectType == typeof(TEnum?);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;
			return DtoJsonConverterUtils.Parse<TEnum>(JToken.Load(reader));
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var name = value.ToString();
			writer.WriteValue(char.ToLowerInvariant(name[0]) + name.Substring(1));
		}
	}

	internal static class DtoJsonConverterUtils
	{
		public static TEnum? GetType<TEnum>(JObject json) where TEnum : struct
		{
			var type = json.Property("type", StringComparison.OrdinalIgnoreCase)?.Value;
			if (type == null || type.Type == JTokenType.Null)
				return null;
			return Parse<TEnum>(type);
		}

		public static TEnum Parse<TEnum>(JToken token) where TEnum : struct
		{
			if (token.Type == JTokenType.Integer)
				return (TEnum)Enum.ToObject(typeof(TEnum), token.Value<int>());
			if (Enum.TryParse(token.Value<string>(), true, out TEnum value))
				return value;
			throw new JsonSerializationException("Unknown " + typeof(TEnum).Name + " \"" + token + "\".");
		}
	}
}
