/*
 * Turns in-memory dictionaries into the token stream of an object reader. The constructors fix the
 * root kind. The first Read starts a lazy recursive walk that yields one Step per token. Read
 * copies that Step into current, and every getter reads the copy, so a value holds only until the
 * next Read. Typed getters convert the stored value with Convert, using invariant culture where it
 * accepts one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// An <see cref="IObjectReader"/> over rows held in memory: one row (a root object) or a list of
	/// rows (a root array). A value that is a dictionary reads as a nested object, a list as a nested
	/// array. With a schema, each row gives the schema's fields in order.
	/// </summary>
	public class DictionaryObjectReader : IObjectReader
	{
		private struct Step
		{
			public ObjectReaderToken Token;
			public string Name;
			public object Value;
			public int Depth;
		}

		private readonly object data;
		private readonly ObjectReaderType rootType;
		/// <summary>
		/// Created on the first Read, and the walk checks Schema as it goes, so a Schema set after
		/// construction still takes effect.
		/// </summary>
		private IEnumerator<Step> steps;
		private Step current;

		public DictionaryObjectReader(Dictionary<object, object> row)
		{
			// A null row reads as an empty object: ObjectStart, then ObjectEnd.
			data = row ?? new Dictionary<object, object>();
			rootType = ObjectReaderType.Object;
		}

		public DictionaryObjectReader(ObjectReaderSchema schema, Dictionary<object, object> row)
			: this(row)
		{
			Schema = schema;
		}

		public DictionaryObjectReader(IEnumerable<Dictionary<object, object>> rows)
		{
			data = rows ?? new List<Dictionary<object, object>>();
			rootType = ObjectReaderType.Array;
		}

		public ObjectReaderType RootType => rootType;

		public ObjectReaderToken Token => current.Token;

		public ObjectReaderFieldType Type
		{
			get
			{
				switch (current.Token)
				{
					case ObjectReaderToken.ObjectStart:
						return ObjectReaderFieldType.Object;
					case ObjectReaderToken.ArrayStart:
						return ObjectReaderFieldType.Array;
					case ObjectReaderToken.Value:
						return GetFieldType(current.Value);
					default:
						return ObjectReaderFieldType.None;
				}
			}
		}

		public int Depth => current.Depth;

		public ObjectReaderSchema Schema { get; set; }

		public ObjectReaderProperties Properties { get; set; }

		public bool Read()
		{
			if (steps == null)
				steps = Walk().GetEnumerator();
			if (steps.MoveNext())
			{
				current = steps.Current;
				return true;
			}
			// Clearing current after the last token makes Token, Depth, name and value read as
			// defaults instead of the last token's.
			current = default(Step);
			return false;
		}

		public Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			// Cancellation is reported as false, like the end of the data; the reader does not
			// advance and nothing is thrown.
			return Task.FromResult(!cancellationToken.IsCancellationRequested && Read());
		}

		private IEnumerable<Step> Walk()
		{
			if (rootType == ObjectReaderType.Array)
				return WalkArray(null, (IEnumerable)data, 0);
			return WalkObject(null, (IDictionary)data, 0);
		}

		// The rows (the root object, or the objects of the root array) give the schema's fields in
		// its order, null for a field a row lacks, since readers of a schema take values by position.
		private IEnumerable<Step> WalkObject(string name, IDictionary row, int depth)
		{
			// A start token carries the inner depth and the end token the outer one, and the
			// fields between carry the inner depth. For a root object {a: 1} the steps are
			// ObjectStart 1, Value a 1, ObjectEnd 0.
			yield return new Step { Token = ObjectReaderToken.ObjectStart, Name = name, Depth = depth + 1 };
			// A row is the root object (depth 0) or an object directly inside the root array
			// (depth 1); deeper objects always list their own entries.
			var isRow = depth == (rootType == ObjectReaderType.Array ? 1 : 0);
			if (isRow && Schema != null && !Schema.IsEmpty)
			{
				foreach (var field in Schema.Fields)
					foreach (var step in WalkValue(field.Name, FindValue(row, field.Name), depth + 1))
						yield return step;
			}
			else
			{
				// Without a schema, fields follow the dictionary's enumeration order, and keys are
				// turned into strings.
				foreach (DictionaryEntry entry in row)
					foreach (var step in WalkValue(Convert.ToString(entry.Key), entry.Value, depth + 1))
						yield return step;
			}
			yield return new Step { Token = ObjectReaderToken.ObjectEnd, Name = name, Depth = depth };
		}

		private static object FindValue(IDictionary row, string name)
		{
			// The exact key is tried first, then a case-insensitive match on each key's string
			// form. For keys "Id" and "ID" and field "id", the first in enumeration order wins. A
			// missing field gives null, which reads as a Null token.
			if (row.Contains(name))
				return row[name];
			foreach (DictionaryEntry entry in row)
				if (string.Equals(Convert.ToString(entry.Key), name, StringComparison.OrdinalIgnoreCase))
					return entry.Value;
			return null;
		}

		private IEnumerable<Step> WalkArray(string name, IEnumerable items, int depth)
		{
			// Every item takes the array's name, so items of the root array have no name and
			// GetField returns null for them.
			yield return new Step { Token = ObjectReaderToken.ArrayStart, Name = name, Depth = depth + 1 };
			foreach (var item in items)
				foreach (var step in WalkValue(name, item, depth + 1))
					yield return step;
			yield return new Step { Token = ObjectReaderToken.ArrayEnd, Name = name, Depth = depth };
		}

		private IEnumerable<Step> WalkValue(string name, object value, int depth)
		{
			// DBNull counts as null. The dictionary test must come before the enumerable one,
			// since every IDictionary is also IEnumerable. Strings and byte arrays stay single
			// values.
			if (value == null || value is DBNull)
				return new[] { new Step { Token = ObjectReaderToken.Null, Name = name, Depth = depth } };
			if (value is IDictionary dictionary)
				return WalkObject(name, dictionary, depth);
			if (value is IEnumerable items && !(value is string) && !(value is byte[]))
				return WalkArray(name, items, depth);
			return new[] { new Step { Token = ObjectReaderToken.Value, Name = name, Value = value, Depth = depth } };
		}

		private static ObjectReaderFieldType GetFieldType(object value)
		{
			// Types without their own field type go to one that holds their range: sbyte to Int16,
			// ushort to Int32, uint to Int64 and ulong to Decimal. Any other type, such as char or
			// an enum, reports String.
			switch (value)
			{
				case string _: return ObjectReaderFieldType.String;
				case bool _: return ObjectReaderFieldType.Boolean;
				case byte _: return ObjectReaderFieldType.Byte;
				case sbyte _:
				case short _: return ObjectReaderFieldType.Int16;
				case ushort _:
				case int _: return ObjectReaderFieldType.Int32;
				case uint _:
				case long _: return ObjectReaderFieldType.Int64;
				case ulong _:
				case decimal _: return ObjectReaderFieldType.Decimal;
				case float _: return ObjectReaderFieldType.Float;
				case double _: return ObjectReaderFieldType.Double;
				case DateTime _: return ObjectReaderFieldType.DateTime;
				case DateTimeOffset _: return ObjectReaderFieldType.DateTimeOffset;
				case TimeSpan _: return ObjectReaderFieldType.Time;
				case Guid _: return ObjectReaderFieldType.Guid;
				case byte[] _: return ObjectReaderFieldType.Bytes;
				default: return ObjectReaderFieldType.String;
			}
		}

		public string GetName() => current.Name;

		public ObjectReaderField GetField()
		{
			if (Schema == null || current.Name == null)
				return null;
			return Schema.Fields.Find(f => string.Equals(f.Name, current.Name, StringComparison.OrdinalIgnoreCase));
		}

		private object Value => current.Value;

		public string GetString()
		{
			switch (Value)
			{
				// Dates use the round-trip "O" format and bytes use Base64, so GetDateTime and
				// GetBytes can read the string back. Other values use invariant culture, so 1.5
				// reads as "1.5" in any locale.
				case DateTime dateTime: return dateTime.ToString("O");
				case DateTimeOffset dateTimeOffset: return dateTimeOffset.ToString("O");
				case byte[] bytes: return Convert.ToBase64String(bytes);
				default: return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		public short GetInt16() => Convert.ToInt16(Value);

		public int GetInt32() => Convert.ToInt32(Value);

		public long GetInt64() => Convert.ToInt64(Value);

		public bool GetBoolean() => Convert.ToBoolean(Value);

		public DateTime GetDateTime()
		{
			// An offset value gives its UTC instant: 10:00 at +02:00 reads as 08:00.
			if (Value is DateTimeOffset dateTimeOffset)
				return dateTimeOffset.UtcDateTime;
			return Convert.ToDateTime(Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public byte GetByte() => Convert.ToByte(Value);

		/// <summary>
		/// A byte array is returned itself; any other value is read as Base64 text, the form
		/// GetString writes.
		/// </summary>
		public byte[] GetBytes() => Value as byte[] ?? Convert.FromBase64String(Convert.ToString(Value));

		public decimal GetDecimal() => Convert.ToDecimal(Value, System.Globalization.CultureInfo.InvariantCulture);

		public double GetDouble() => Convert.ToDouble(Value, System.Globalization.CultureInfo.InvariantCulture);

		public float GetFloat() => Convert.ToSingle(Value, System.Globalization.CultureInfo.InvariantCulture);

		public Guid GetGuid() => Value is Guid guid ? guid : new Guid(Convert.ToString(Value));

		public DateTimeOffset GetDateTimeOffset() => Value is DateTimeOffset dateTimeOffset ? dateTimeOffset : new DateTimeOffset(GetDateTime());

		public TimeSpan GetTimeSpan() => Value is TimeSpan timeSpan ? timeSpan : TimeSpan.Parse(Convert.ToString(Value));

		public Task<int> GetBlobAsync(byte[] buffer, int offset, int length) => Task.FromResult(GetBlob(buffer, offset, length));

		/// <summary>
		/// Streaming reads are not supported; whole values come through GetBytes and GetString.
		/// </summary>
		public int GetBlob(byte[] buffer, int offset, int length)
		{
			throw new NotSupportedException();
		}

		public Task<string> GetTextAsync(int length) => Task.FromResult(GetText(length));

		public string GetText(int blockSize)
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
			steps?.Dispose();
			steps = null;
		}
	}
}
