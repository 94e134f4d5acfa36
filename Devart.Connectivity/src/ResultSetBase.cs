/*
 * Shared base for result sets. It keeps the field descriptors, a case-insensitive name-to-ordinal
 * map built from aliases, the records-affected count and a property bag. It implements the
 * indexers and GetValues on top of the virtual per-type getters. Subclasses supply Read/ReadAsync
 * and override the getters they support; the default getters throw NotImplementedException.
 * Dispose clears the field data and raises Disposed once, and the enum helpers map stored values
 * to display names using column metadata.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity
{
	public abstract class ResultSetBase : IResultSet
	{
		private bool disposed = false;

		private FieldInfoCollection fields;

		/// <summary>
		/// Maps the lowercased alias, or the name when there is no alias, to the column's ordinal;
		/// lowercasing uses the current culture.
		/// </summary>
		private Dictionary<string, int> ordinals;

		private int recordsAffected;

		public abstract bool Read();

		public abstract Task<bool> ReadAsync(CancellationToken cancellationToken = default);

		public event EventHandler Disposed;

		public ResultSetBase()
			: this(FieldInfoCollection.Empty, 0)
		{
		}

		public ResultSetBase(int recordsAffected)
			: this(FieldInfoCollection.Empty, recordsAffected)
		{
		}

		public ResultSetBase(FieldInfoCollection fields, int recordsAffected)
		{
			if (fields == null)
				throw new ArgumentNullException("fields");

			this.recordsAffected = recordsAffected;
			SetFieldsInfo(fields);
			Properties = new Dictionary<string, object>();
		}

		protected virtual void SetFieldsInfo(FieldInfoCollection fields)
		{
			this.fields = fields;

			this.ordinals = new Dictionary<string, int>();
			for (var i = 0; i < fields.Count; i++)
			{
				// If two columns lowercase to the same key, such as "Id" and "ID", only the first
				// ordinal is kept.
				var name = (fields[i].Alias ?? fields[i].Name).ToLower();
				if (!ordinals.ContainsKey(name))
					ordinals.Add(name, i);
			}
		}

		/// <summary>
		/// Returns -1 for a null, empty or unknown name, whereas GetOrdinal throws
		/// KeyNotFoundException.
		/// </summary>
		protected int TryGetOrdinal(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				var loName = name.ToLower();
				int result;
				if (ordinals.TryGetValue(loName, out result))
					return result;
			}
			return -1;
		}

		protected void SetRecordsAffected(int recordsAffected)
		{
			this.recordsAffected = recordsAffected;
		}

		/// <summary>
		/// Dispose(true) runs on every call, but the Disposed event fires only on the first.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			if (!disposed)
			{
				disposed = true;
				var disposedEvent = Disposed;
				if (disposedEvent != null)
					disposedEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// After this, FieldsInfo is null, so FieldCount, GetName and ordinal lookups throw.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			ordinals = null;
			fields = null;
		}

		public int RecordsAffected { get { return recordsAffected; } }

		public FieldInfoCollection FieldsInfo { get { return fields; } }

		public virtual bool Eof { get { return true; } }

		public virtual bool HasRows { get { return false; } }

		public Dictionary<string, object> Properties { get; }

		public int FieldCount { get { return this.FieldsInfo.Count; } }

		public string GetName(int i)
		{
			return fields[i].Alias ?? fields[i].Name;
		}

		public string GetDataTypeName(int i)
		{
			var dataType = fields[i].IsArray ? DbType.String : fields[i].DbType;
			return TypeUtils.GetDataTypeName(dataType);
		}

		public virtual Type GetFieldType(int i)
		{
			if (fields[i].IsArray)
				return typeof(string);

			return TypeUtils.DbTypeToType(fields[i].DbType);
		}

		/// <summary>
		/// A DB null comes back as null rather than DBNull.Value, and an unknown name throws from
		/// the dictionary lookup.
		/// </summary>
		public Object this[String name]
		{
			get { return IsDBNull(GetOrdinal(name)) ? null : GetValue(GetOrdinal(name)); }
		}

		public object this[int i]
		{
			get { return IsDBNull(i) ? null : GetValue(i); }
		}

		public int GetOrdinal(String name)
		{
			return ordinals[name.ToLower()];
		}

		public bool TryGetOrdinal(String name, out int i)
		{
			return ordinals.TryGetValue(name.ToLower(), out i);
		}

		/// <summary>
		/// Fills at most min(values.Length, FieldCount) slots; for example, 5 slots with 3 fields
		/// fills and returns 3.
		/// </summary>
		public int GetValues(object[] values)
		{
			var count = Math.Min(values.Length, FieldCount);
			for (var i = 0; i < count; i++)
				values[i] = IsDBNull(i) ? null : GetValue(i);

			return count;
		}
		
		public virtual bool GetBoolean(int i)
		{
			throw new NotImplementedException();
		}

		public virtual byte GetByte(int i)
		{
			throw new NotImplementedException();
		}

		public virtual long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			throw new NotImplementedException();
		}

		public virtual char GetChar(int i)
		{
			throw new NotImplementedException();
		}

		public virtual long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			throw new NotImplementedException();
		}

		public IDataReader GetData(int i)
		{
			throw new NotImplementedException();
		}

		public virtual DateTime GetDateTime(int i)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Builds on GetDateTime. A Utc-kind value gets offset zero, while a Local or Unspecified
		/// value gets the machine's local offset.
		/// </summary>
		public virtual DateTimeOffset GetDateTimeOffset(int i)
		{
			return new DateTimeOffset(GetDateTime(i));
		}

		public virtual decimal GetDecimal(int i)
		{
			throw new NotImplementedException();
		}

		public virtual double GetDouble(int i)
		{
			throw new NotImplementedException();
		}

		public virtual float GetFloat(int i)
		{
			throw new NotImplementedException();
		}

		public virtual Guid GetGuid(int i)
		{
			throw new NotImplementedException();
		}

		public virtual short GetInt16(int i)
		{
			throw new NotImplementedException();
		}

		public virtual int GetInt32(int i)
		{
			throw new NotImplementedException();
		}

		public virtual long GetInt64(int i)
		{
			throw new NotImplementedException();
		}

		public virtual string GetString(int i)
		{
			throw new NotImplementedException();
		}
		
		public virtual object GetValue(int i)
		{
			throw new NotImplementedException();
		}

		public virtual bool IsDBNull(int i)
		{
			throw new NotImplementedException();
		}

		protected string FindEnumValue(IMetadataColumn mdField, string val)
		{
			if (mdField.MultiEnum)
				return GetMultiEnumValue(mdField, val);

			return GetSingleEnumValue(mdField, val);
		}

		/// <summary>
		/// Trims whitespace and surrounding double quotes, then matches the result
		/// case-insensitively against each entry's Value and returns that entry's Name. For
		/// example, "\"b\"" matching Value "B" returns that entry's Name. Without a match the
		/// trimmed text is returned, and with no enum metadata the input is returned untouched.
		/// </summary>
		protected virtual string GetSingleEnumValue(IMetadataColumn mdField, string val)
		{
			if ((mdField.EnumValues != null) && mdField.EnumValues.Any())
			{
				var enumValue = val?.ToString()?.Trim()?.TrimStart('\"')?.TrimEnd('\"');
				var valueEnum = mdField.EnumValues.FirstOrDefault(e => string.Equals(e.Value, enumValue, StringComparison.CurrentCultureIgnoreCase));
				if (valueEnum != null)
					return valueEnum.Name;
				else
					return enumValue;
			}
			else
				return val;
		}

		/// <summary>
		/// The whole string is matched as a single value, with no splitting into parts; null or
		/// empty input is returned as is.
		/// </summary>
		protected virtual string GetMultiEnumValue(IMetadataColumn mdField, string val)
		{
			if (!string.IsNullOrEmpty(val) && (mdField.EnumValues != null) && mdField.EnumValues.Any())
			{
				var result = GetSingleEnumValue(mdField, val);
				return result;
			}
			else
				return val;
		}
	}
}
