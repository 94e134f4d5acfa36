/*
 * Turns a wrapped data reader into a token stream: ArrayStart, then for each row ObjectStart, one
 * Value or Null token per column and ObjectEnd, then ArrayEnd, after which Read returns false for
 * good. Read moves the data reader forward and tracks the current column. The typed getters
 * convert the value at that column with Convert, and some fall back to parsing its string form.
 * Blob and text reads are chunked with offsets that reset on every new column, and disposing
 * releases the reader and, when one is given, clears the connection's busy flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.AdoNet
{
	public abstract partial class AdoNetProvider
	{
		/// <summary>
		/// The rows of a command's result as an object stream: an array (depth 0) of one object per row (depth 1) whose
		/// values (depth 2) are the row's columns, named as the schema names them. Disposing it closes the data reader
		/// and frees the connection.
		/// </summary>
		protected class ObjectReader : IObjectReader
		{
			private readonly AdoNetProvider provider;
			private readonly InternalConnection connection;
			private readonly DbDataReaderWrapper dataReader;
			/// <summary>
			/// Is -1 before the first value of a row; Read advances it one column per value token.
			/// </summary>
			private int column = -1;
			private bool rowOpen;
			/// <summary>
			/// Set once ArrayEnd has been passed; from then on Read always returns false.
			/// </summary>
			private bool done;

			public ObjectReader(AdoNetProvider provider, InternalConnection connection, DbDataReaderWrapper dataReader, bool caseInsensitive = false,
				bool supportNestedObjects = false, ObjectReaderProperties properties = null, bool buildDictionary = false)
			{
				this.provider = provider;
				this.connection = connection;
				this.dataReader = dataReader;
				CaseInsensitive = caseInsensitive;
				SupportNestedObjects = supportNestedObjects;
				Properties = properties ?? new ObjectReaderProperties();
				Schema = new ObjectReaderSchema();
			}

			public bool CaseInsensitive { get; }

			public bool SupportNestedObjects { get; }

			public ObjectReaderType RootType => ObjectReaderType.Array;

			public ObjectReaderToken Token { get; private set; }

			public ObjectReaderSchema Schema { get; set; }

			public ObjectReaderProperties Properties { get; set; }

			public int Depth
			{
				get
				{
					switch (Token)
					{
						case ObjectReaderToken.ObjectStart:
						case ObjectReaderToken.ObjectEnd:
							return 1;
						case ObjectReaderToken.Value:
						case ObjectReaderToken.Null:
							return 2;
						default:
							return 0;
					}
				}
			}

			public ObjectReaderFieldType Type
			{
				get
				{
					// Array tokens report Array; every other non-value token, None included,
					// reports Object.
					if (Token != ObjectReaderToken.Value && Token != ObjectReaderToken.Null)
						return Token == ObjectReaderToken.ArrayStart || Token == ObjectReaderToken.ArrayEnd ? ObjectReaderFieldType.Array : ObjectReaderFieldType.Object;
					var field = GetField();
					// Values use the schema's field type when the schema has a field at this
					// column, and otherwise the type derived from the reader's CLR type.
					return field != null ? field.Type : FieldType(dataReader.GetFieldType(column));
				}
			}

			// The stream type of a column's CLR type.
			private static ObjectReaderFieldType FieldType(System.Type type)
			{
				// Unsigned integers map to the next wider signed type so every value fits: UInt16
				// to Int32, UInt32 to Int64, UInt64 to Decimal; SByte shares Int16.
				switch (System.Type.GetTypeCode(type))
				{
					case TypeCode.Boolean: return ObjectReaderFieldType.Boolean;
					case TypeCode.Byte: return ObjectReaderFieldType.Byte;
					case TypeCode.SByte:
					case TypeCode.Int16: return ObjectReaderFieldType.Int16;
					case TypeCode.UInt16:
					case TypeCode.Int32: return ObjectReaderFieldType.Int32;
					case TypeCode.UInt32:
					case TypeCode.Int64: return ObjectReaderFieldType.Int64;
					case TypeCode.UInt64:
					case TypeCode.Decimal: return ObjectReaderFieldType.Decimal;
					case TypeCode.Single: return ObjectReaderFieldType.Float;
					case TypeCode.Double: return ObjectReaderFieldType.Double;
					case TypeCode.DateTime: return ObjectReaderFieldType.DateTime;
				}
				if (type == typeof(DateTimeOffset))
					return ObjectReaderFieldType.DateTimeOffset;
				if (type == typeof(TimeSpan))
					return ObjectReaderFieldType.Time;
				if (type == typeof(Guid))
					return ObjectReaderFieldType.Guid;
				if (type == typeof(byte[]))
					return ObjectReaderFieldType.Bytes;
				// Anything unmatched, including char and string, is read as text.
				return ObjectReaderFieldType.String;
			}

			private void EnsureSchema()
			{
				// A schema set by the caller is kept as it is; only an empty one is filled from
				// the reader's names and types.
				if (!Schema.IsEmpty)
					return;
				for (int i = 0; i < dataReader.FieldCount; i++)
					Schema.Add(dataReader.GetName(i), FieldType(dataReader.GetFieldType(i)));
			}

			public bool Read()
			{
				if (done)
					return false;
				switch (Token)
				{
					case ObjectReaderToken.None:
						// The schema is built on the first Read, before any row is fetched.
						EnsureSchema();
						Token = ObjectReaderToken.ArrayStart;
						return true;
					case ObjectReaderToken.ArrayStart:
					case ObjectReaderToken.ObjectEnd:
						// Each row is fetched from the data reader when the previous object ends;
						// when no row remains, the array closes.
						if (dataReader.Read())
						{
							rowOpen = true;
							column = -1;
							Token = ObjectReaderToken.ObjectStart;
						}
						else
						{
							Token = ObjectReaderToken.ArrayEnd;
						}
						return true;
					case ObjectReaderToken.ArrayEnd:
						done = true;
						Token = ObjectReaderToken.None;
						return false;
					default:
						// Covers ObjectStart, Value and Null: move to the next column and restart
						// the chunk offsets. With 2 columns, ObjectStart is followed by tokens for
						// columns 0 and 1, then column 2 fails the bound and ObjectEnd follows; a
						// row of 0 columns goes straight to ObjectEnd.
						column++;
						blobOffset = textOffset = 0;
						if (rowOpen && column < dataReader.FieldCount)
						{
							Token = dataReader.IsDBNull(column) ? ObjectReaderToken.Null : ObjectReaderToken.Value;
							return true;
						}
						rowOpen = false;
						Token = ObjectReaderToken.ObjectEnd;
						return true;
				}
			}

			public Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
			{
				// Runs synchronously and returns a completed task.
				return Task.FromResult(Read());
			}

			public string GetName()
			{
				var field = GetField();
				// Falls back to the reader's deduplicated column name when the schema has no field
				// at this column.
				return field != null ? field.Name : dataReader.GetName(column);
			}

			public ObjectReaderField GetField()
			{
				return column >= 0 && column < Schema.Fields.Count ? Schema.Fields[column] : null;
			}

			private object Value => dataReader.GetValue(column);

			/// <summary>
			/// Invariant culture keeps numbers and dates in the same text form whatever the
			/// thread's culture.
			/// </summary>
			public string GetString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);

			public short GetInt16() => Convert.ToInt16(Value);

			public int GetInt32() => Convert.ToInt32(Value);

			public long GetInt64() => Convert.ToInt64(Value);

			public bool GetBoolean() => Convert.ToBoolean(Value);

			/// <summary>
			/// A DateTimeOffset becomes its UTC time.
			/// </summary>
			public DateTime GetDateTime() => Value is DateTimeOffset offset ? offset.UtcDateTime : Convert.ToDateTime(Value);

			public byte GetByte() => Convert.ToByte(Value);

			/// <summary>
			/// A non-binary value is taken as base64 text.
			/// </summary>
			public byte[] GetBytes() => Value as byte[] ?? Convert.FromBase64String(GetString());

			public decimal GetDecimal() => Convert.ToDecimal(Value);

			public double GetDouble() => Convert.ToDouble(Value);

			public float GetFloat() => Convert.ToSingle(Value);

			public Guid GetGuid() => Value is Guid guid ? guid : new Guid(GetString());

			/// <summary>
			/// A plain date is marked UTC and given a zero offset.
			/// </summary>
			public DateTimeOffset GetDateTimeOffset() => Value is DateTimeOffset offset ? offset : new DateTimeOffset(DateTime.SpecifyKind(GetDateTime(), DateTimeKind.Utc));

			public TimeSpan GetTimeSpan() => Value is TimeSpan span ? span : TimeSpan.Parse(GetString());

			public Task<int> GetBlobAsync(byte[] buffer, int offset, int length) => Task.FromResult(GetBlob(buffer, offset, length));

			private long blobOffset;

			public int GetBlob(byte[] buffer, int offset, int length)
			{
				// Reads the next chunk of the current column, starting where the last call
				// stopped, so two 4096-byte reads fetch bytes 0 to 4095 and then 4096 to 8191.
				var read = (int)dataReader.GetBytes(column, blobOffset, buffer, offset, length);
				blobOffset += read;
				return read;
			}

			public Task<string> GetTextAsync(int length) => Task.FromResult(GetText(length));

			private long textOffset;

			public string GetText(int blockSize)
			{
				// Fetches the whole string on each call and returns its next block: a 10-character
				// value read with blockSize 4 yields 4, 4 and 2 characters, then null.
				var text = GetString();
				if (textOffset >= text.Length)
					return null;
				var block = text.Substring((int)textOffset, (int)Math.Min(blockSize, text.Length - textOffset));
				textOffset += block.Length;
				return block;
			}

			public void Dispose()
			{
				// A reader built without a connection, as DbDataReaderObjectReader is, only
				// disposes the data reader.
				dataReader.Dispose();
				if (connection != null)
					lock (connection)
						connection.IsBusy = false;
			}
		}

		/// <summary>
		/// The object stream of a data reader that no connection waits on.
		/// </summary>
		protected class DbDataReaderObjectReader : ObjectReader
		{
			/// <summary>
			/// Passes no provider and no connection, so disposing it changes no connection's IsBusy
			/// flag.
			/// </summary>
			public DbDataReaderObjectReader(DbDataReaderWrapper dataReader, bool caseInsensitive, bool supportNestedObjects)
				: base(null, null, dataReader, caseInsensitive, supportNestedObjects)
			{
			}
		}
	}
}
