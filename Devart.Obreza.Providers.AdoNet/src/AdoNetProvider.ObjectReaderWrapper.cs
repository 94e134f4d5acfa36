/*
 * Forwards every token, value and read call to an inner object reader and replaces only its
 * properties, so an action's result carries the properties the action set. The rows constructor
 * first turns in-memory rows into a DictionaryObjectReader with an empty schema, then takes the
 * same path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.AdoNet
{
	public abstract partial class AdoNetProvider
	{
		/// <summary>
		/// An action's result with the properties the action gives it: another reader, or rows held in memory.
		/// </summary>
		protected class ObjectReaderWrapper : IObjectReader
		{
			private readonly IObjectReader inner;

			public ObjectReaderWrapper(IObjectReader inner, ObjectReaderProperties properties)
			{
				this.inner = inner;
				// Properties passed in take precedence; otherwise the inner reader's are reused,
				// and a fresh set is made only when both are null.
				Properties = properties ?? inner.Properties ?? new ObjectReaderProperties();
			}

			public ObjectReaderWrapper(List<Dictionary<object, object>> rows, ObjectReaderProperties properties)
				: this(new DictionaryObjectReader(rows) { Schema = new ObjectReaderSchema() }, properties)
			{
			}

			public ObjectReaderType RootType => inner.RootType;

			public ObjectReaderToken Token => inner.Token;

			public ObjectReaderFieldType Type => inner.Type;

			public int Depth => inner.Depth;

			/// <summary>
			/// The schema is read from the inner reader on each access.
			/// </summary>
			public ObjectReaderSchema Schema => inner.Schema;

			public ObjectReaderProperties Properties { get; }

			public bool Read() => inner.Read();

			public Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken)) => inner.ReadAsync(cancellationToken);

			public string GetName() => inner.GetName();

			public ObjectReaderField GetField() => inner.GetField();

			public string GetString() => inner.GetString();

			public short GetInt16() => inner.GetInt16();

			public int GetInt32() => inner.GetInt32();

			public long GetInt64() => inner.GetInt64();

			public bool GetBoolean() => inner.GetBoolean();

			public DateTime GetDateTime() => inner.GetDateTime();

			public byte GetByte() => inner.GetByte();

			public byte[] GetBytes() => inner.GetBytes();

			public decimal GetDecimal() => inner.GetDecimal();

			public double GetDouble() => inner.GetDouble();

			public float GetFloat() => inner.GetFloat();

			public Guid GetGuid() => inner.GetGuid();

			public DateTimeOffset GetDateTimeOffset() => inner.GetDateTimeOffset();

			public TimeSpan GetTimeSpan() => inner.GetTimeSpan();

			public Task<int> GetBlobAsync(byte[] buffer, int offset, int length) => inner.GetBlobAsync(buffer, offset, length);

			public int GetBlob(byte[] buffer, int offset, int length) => inner.GetBlob(buffer, offset, length);

			public Task<string> GetTextAsync(int length) => inner.GetTextAsync(length);

			public string GetText(int blockSize) => inner.GetText(blockSize);

			/// <summary>
			/// Disposing the wrapper disposes the inner reader, which for an ObjectReader also
			/// frees its connection.
			/// </summary>
			public void Dispose() => inner.Dispose();
		}
	}
}
