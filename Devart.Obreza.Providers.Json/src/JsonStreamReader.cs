/*
 * Wraps a Newtonsoft JsonTextReader as a schema-less IObjectReader. Init loads one JSON string
 * into it, and Read then moves through it one token at a time. Read keeps the last property name
 * for GetName, maps each other JSON token to a token kind and a field type, and counts nesting
 * depth itself. Every typed getter converts the raw value of the token Read last stopped on, so
 * the getters must be called before the next Read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Devart.Obreza.Providers.Json
{
	/// <summary>
	/// Reads JSON text with no schema as an object stream: created empty and given its text by
	/// <see cref="Init"/>. (<see cref="RichJsonStreamReader"/> reads JSON along a schema.) Numbers
	/// with a fraction read as decimals, dates stay strings.
	/// </summary>
	public class JsonStreamReader : IObjectReader
	{
		/// <summary>
		/// Null before Init and again after Dispose, and Read throws while it is null.
		/// </summary>
		private JsonTextReader reader;
		private ObjectReaderType rootType;
		private ObjectReaderToken token;
		private ObjectReaderFieldType type;
		/// <summary>
		/// Never cleared at the end of a container, so after an object or array ends it still holds
		/// the earlier property's name.
		/// </summary>
		private string name;
		private int depth;

		public JsonStreamReader()
		{
		}

		public void Init(string json)
		{
			reader?.Close();
			reader = new JsonTextReader(new StringReader(json ?? string.Empty))
			{
				DateParseHandling = DateParseHandling.None,
				FloatParseHandling = FloatParseHandling.Decimal
			};
			token = ObjectReaderToken.None;
			type = ObjectReaderFieldType.None;
			name = null;
			depth = 0;
			// The root type comes from the first non-whitespace character, without parsing: "[1]"
			// gives Array, "{}" gives Object, and "42", empty text or null gives Scalar.
			var trimmed = (json ?? string.Empty).TrimStart();
			rootType = trimmed.StartsWith("[") ? ObjectReaderType.Array : trimmed.StartsWith("{") ? ObjectReaderType.Object : ObjectReaderType.Scalar;
		}

		public ObjectReaderType RootType => rootType;

		public ObjectReaderToken Token => token;

		public ObjectReaderFieldType Type => type;

		public int Depth => depth;

		public ObjectReaderSchema Schema => null;

		public ObjectReaderProperties Properties => null;

		public bool Read()
		{
			if (reader == null)
				throw new InvalidOperationException("The reader has no JSON: call Init first.");
			// Property names only update name, and the loop goes on to the value. Token kinds with
			// no case, such as comments, are passed over the same way.
			while (reader.Read())
			{
				switch (reader.TokenType)
				{
					case JsonToken.PropertyName:
						name = (string)reader.Value;
						continue;
					case JsonToken.StartObject:
						// Depth rises after a start token and falls before an end token. For
						// {"a":[1]}, Read reports depths 1, 2, 2, 1 and 0.
						Set(ObjectReaderToken.ObjectStart, ObjectReaderFieldType.Object);
						depth++;
						return true;
					case JsonToken.StartArray:
						Set(ObjectReaderToken.ArrayStart, ObjectReaderFieldType.Array);
						depth++;
						return true;
					case JsonToken.EndObject:
						depth--;
						Set(ObjectReaderToken.ObjectEnd, ObjectReaderFieldType.None);
						return true;
					case JsonToken.EndArray:
						depth--;
						Set(ObjectReaderToken.ArrayEnd, ObjectReaderFieldType.None);
						return true;
					case JsonToken.Null:
					case JsonToken.Undefined:
						Set(ObjectReaderToken.Null, ObjectReaderFieldType.None);
						return true;
					case JsonToken.Integer:
						Set(ObjectReaderToken.Value, ObjectReaderFieldType.Int64);
						return true;
					case JsonToken.Float:
						// With FloatParseHandling.Decimal the value is normally a decimal; any
						// other value type is reported as Double.
						Set(ObjectReaderToken.Value, reader.Value is decimal ? ObjectReaderFieldType.Decimal : ObjectReaderFieldType.Double);
						return true;
					case JsonToken.Boolean:
						Set(ObjectReaderToken.Value, ObjectReaderFieldType.Boolean);
						return true;
					case JsonToken.Bytes:
						Set(ObjectReaderToken.Value, ObjectReaderFieldType.Bytes);
						return true;
					case JsonToken.String:
					case JsonToken.Date:
						Set(ObjectReaderToken.Value, ObjectReaderFieldType.String);
						return true;
				}
			}
			Set(ObjectReaderToken.None, ObjectReaderFieldType.None);
			return false;
		}

		private void Set(ObjectReaderToken newToken, ObjectReaderFieldType newType)
		{
			token = newToken;
			type = newType;
		}

		public Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			// Runs synchronously. A cancelled token makes it return false without reading.
			return Task.FromResult(!cancellationToken.IsCancellationRequested && Read());
		}

		public string GetName() => name;

		public ObjectReaderField GetField() => null;

		private object Value => reader.Value;

		/// <summary>
		/// Values that are not strings are formatted with the invariant culture, so a decimal 1.5
		/// gives "1.5".
		/// </summary>
		public string GetString() => Value is string text ? text : Convert.ToString(Value, CultureInfo.InvariantCulture);

		public short GetInt16() => Convert.ToInt16(Value, CultureInfo.InvariantCulture);

		public int GetInt32() => Convert.ToInt32(Value, CultureInfo.InvariantCulture);

		public long GetInt64() => Convert.ToInt64(Value, CultureInfo.InvariantCulture);

		public bool GetBoolean() => Convert.ToBoolean(Value, CultureInfo.InvariantCulture);

		/// <summary>
		/// Dates are read as strings, so this parses the text, and RoundtripKind keeps the kind set
		/// by any zone marker.
		/// </summary>
		public DateTime GetDateTime() => Value is DateTime dateTime ? dateTime : DateTime.Parse(GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

		public byte GetByte() => Convert.ToByte(Value, CultureInfo.InvariantCulture);

		public byte[] GetBytes() => Value as byte[] ?? Convert.FromBase64String(GetString());

		public decimal GetDecimal() => Convert.ToDecimal(Value, CultureInfo.InvariantCulture);

		public double GetDouble() => Convert.ToDouble(Value, CultureInfo.InvariantCulture);

		public float GetFloat() => Convert.ToSingle(Value, CultureInfo.InvariantCulture);

		public Guid GetGuid() => Value is Guid guid ? guid : new Guid(GetString());

		public DateTimeOffset GetDateTimeOffset() => Value is DateTimeOffset offset ? offset : DateTimeOffset.Parse(GetString(), CultureInfo.InvariantCulture);

		public TimeSpan GetTimeSpan() => Value is TimeSpan span ? span : TimeSpan.Parse(GetString(), CultureInfo.InvariantCulture);

		/// <summary>
		/// GetBlob throws before any task is created, so the exception reaches the caller directly
		/// rather than through the task.
		/// </summary>
		public Task<int> GetBlobAsync(byte[] buffer, int offset, int length) => Task.FromResult(GetBlob(buffer, offset, length));

		public int GetBlob(byte[] buffer, int offset, int length)
		{
			throw new NotSupportedException();
		}

		public Task<string> GetTextAsync(int length) => Task.FromResult(GetText(length));

		public string GetText(int blockSize)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// After this, Read throws until Init is called again.
		/// </summary>
		public void Dispose()
		{
			reader?.Close();
			reader = null;
		}
	}
}
