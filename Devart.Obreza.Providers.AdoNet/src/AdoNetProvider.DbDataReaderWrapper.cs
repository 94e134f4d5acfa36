/*
 * Wraps an ADO.NET data reader so that columns the connection provider flags are read through a
 * ProviderTypeConverter, while all other calls go straight to the inner reader. The constructor in
 * the other part of the class gives every ordinal a typeConverters entry, null where no conversion
 * is needed. The typed getters here choose between the converter and the plain getter by that
 * entry, and converted columns come out as strings from GetValue and GetFieldType. The
 * parameterless constructor leaves the inner reader null, and the row and result members treat
 * that as a closed reader with no rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Devart.Obreza.ConnectionProviders.AdoNet;

namespace Devart.Obreza.Providers.AdoNet
{
	public abstract partial class AdoNetProvider
	{
		public partial class DbDataReaderWrapper
		{
			/// <summary>
			/// An empty, closed result, for a query whose last result is reused.
			/// </summary>
			public DbDataReaderWrapper()
			{
				// Empty collections are used rather than null, so the returned schema table is an
				// empty DataTable and name lookups simply find nothing.
				fieldNames = new List<string>();
				typeConverters = new Dictionary<int, ProviderTypeConverter>();
				schema = new DataTable();
			}

			/// <summary>
			/// Whether nested objects are read from JSON text columns.
			/// </summary>
			public bool SupportNestedObjects { get; set; }

			/// <summary>
			/// Chooses per column: if the ordinal has a converter, the value comes from the
			/// connection provider's conversion of the inner reader, otherwise from the given inner
			/// getter. The ordinal needs an entry in typeConverters, which the constructor gives to
			/// every ordinal below the field count.
			/// </summary>
			private T Read<T>(int ordinal, Func<int, T> plain)
			{
				var converter = typeConverters[ordinal];
				return converter != null ? converter.GetValue<T>(innerReader) : plain(ordinal);
			}

			public override bool GetBoolean(int ordinal) => Read(ordinal, innerReader.GetBoolean);

			public override byte GetByte(int ordinal) => Read(ordinal, innerReader.GetByte);

			/// <summary>
			/// Byte and character streams bypass the converters and read the inner column as it is.
			/// </summary>
			public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => innerReader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

			public override char GetChar(int ordinal) => Read(ordinal, innerReader.GetChar);

			public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => innerReader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

			public override string GetDataTypeName(int ordinal) => innerReader.GetDataTypeName(ordinal);

			public override DateTime GetDateTime(int ordinal) => Read(ordinal, innerReader.GetDateTime);

			public override decimal GetDecimal(int ordinal) => Read(ordinal, innerReader.GetDecimal);

			public override double GetDouble(int ordinal) => Read(ordinal, innerReader.GetDouble);

			public override IEnumerator GetEnumerator() => new DbEnumerator(this);

			/// <summary>
			/// Reports string for converted columns, matching GetValue, which returns the
			/// converter's string for them.
			/// </summary>
			public override Type GetFieldType(int ordinal) => typeConverters[ordinal] != null ? typeof(string) : innerReader.GetFieldType(ordinal);

			public override float GetFloat(int ordinal) => Read(ordinal, innerReader.GetFloat);

			public override Guid GetGuid(int ordinal) => Read(ordinal, innerReader.GetGuid);

			public override short GetInt16(int ordinal) => Read(ordinal, innerReader.GetInt16);

			public override int GetInt32(int ordinal) => Read(ordinal, innerReader.GetInt32);

			public override long GetInt64(int ordinal) => Read(ordinal, innerReader.GetInt64);

			public override object GetValue(int ordinal)
			{
				// DBNull is checked first, so a converter is never asked to read a null value.
				if (innerReader.IsDBNull(ordinal))
					return DBNull.Value;
				return typeConverters[ordinal] != null ? typeConverters[ordinal].GetValue<string>(innerReader) : innerReader.GetValue(ordinal);
			}

			public override int GetValues(object[] values)
			{
				// Fills at most as many slots as both the array and the row allow: an array of 3
				// for a 5-column row gets ordinals 0 to 2, and the method returns 3.
				int count = Math.Min(values.Length, FieldCount);
				for (int i = 0; i < count; i++)
					values[i] = GetValue(i);
				return count;
			}

			public override DataTable GetSchemaTable() => schema;

			/// <summary>
			/// A wrapper with no inner reader reports no rows, closed, no further results or rows,
			/// and 0 records affected.
			/// </summary>
			public override bool HasRows => innerReader != null && innerReader.HasRows;

			public override bool IsClosed => innerReader == null || innerReader.IsClosed;

			public override bool IsDBNull(int ordinal) => innerReader.IsDBNull(ordinal);

			public override bool NextResult() => innerReader != null && innerReader.NextResult();

			public override bool Read() => innerReader != null && innerReader.Read();

			public override int RecordsAffected => innerReader == null ? 0 : innerReader.RecordsAffected;

			public override void Close() => innerReader?.Close();

			protected override void Dispose(bool disposing)
			{
				// The inner reader is disposed only on an explicit dispose, not on the finalizer
				// path.
				if (disposing)
					innerReader?.Dispose();
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Reads one column through the connection provider's own conversion, for the provider types that need it.
		/// </summary>
		public class ProviderTypeConverter
		{
			/// <summary>
			/// The column ordinal and provider type code are fixed at construction, so one
			/// converter serves exactly one column of one result.
			/// </summary>
			private readonly int ordinal;
			private readonly AdoNetConnectionProvider connectionProvider;
			private readonly int providerType;

			public ProviderTypeConverter(int ordinal, AdoNetConnectionProvider connectionProvider, int providerType)
			{
				this.ordinal = ordinal;
				this.connectionProvider = connectionProvider;
				this.providerType = providerType;
			}

			public T GetValue<T>(DbDataReader reader)
			{
				// The reader must be positioned on a row; the connection provider reads the column
				// at ordinal and converts it according to providerType.
				return connectionProvider.GetSpecificValue<T>(reader, ordinal, providerType);
			}
		}
	}
}
