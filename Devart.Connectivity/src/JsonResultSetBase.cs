/*
 * Reads result rows held as a JSON array and converts each field's token to the requested CLR
 * type. Subclasses fill records and count, and implement Retrieve/RetrieveAsync to load a further
 * batch when hasMoreRecords is set. Read and ReadAsync advance position, fetch the next batch when
 * the current one is used up, and set currentRecord. The typed getters read currentRecord through
 * GetToken by field name. Conversion failures are rewrapped by CustomizeException so the message
 * names the value, table and column.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity
{
	public abstract class JsonResultSetBase : ResultSetBase
	{
		/// <summary>
		/// Current batch of rows. GetCurrentRecord expects each entry to be a JObject, or an empty
		/// JArray standing for a row with no fields.
		/// </summary>
		protected JArray records;
		protected JObject currentRecord;

		/// <summary>
		/// Number of rows in the current batch that Read may reach; position is compared against
		/// it.
		/// </summary>
		protected int count; 

		/// <summary>
		/// Read increments this before indexing records, so it holds the index of the row last
		/// returned.
		/// </summary>
		protected int position;

		/// <summary>
		/// When true, running past count calls Retrieve for another batch instead of ending the
		/// read.
		/// </summary>
		protected bool hasMoreRecords = false;

        /// <summary>
        /// When non-empty, string values in GetDateTime must match this exact format instead of
        /// being parsed freely.
        /// </summary>
        private string dateTimeFormat = null;

		public JsonResultSetBase(FieldInfoCollection fields, int recordsAffected, string dateTimeFormat = null)
			: base(fields, recordsAffected)
		{
            this.dateTimeFormat = dateTimeFormat;
		}

        protected abstract bool Retrieve();

        protected abstract Task<bool> RetrieveAsync(CancellationToken cancellationToken = default);

		/// <summary>
		/// Looks up the field by Name, not Alias, and unwraps a JProperty to its value; a property
		/// missing from the record yields null.
		/// </summary>
		protected virtual JToken GetToken(int i)
		{
			var j = currentRecord[FieldsInfo[i].Name];
			if (j != null && j.Type == JTokenType.Property)
				j = ((JProperty)j).Value;

			return j;
		}

		/// <summary>
		/// Type labels placed into the messages built by CustomizeException.
		/// </summary>
		public class TypeName
		{
			public const string Boolean = "Boolean";
			public const string DateTime = "DateTime";
			public const string Byte = "Byte";
			public const string Decimal = "Decimal";
			public const string Double = "Double";
			public const string Float = "Float";
			public const string Guid = "Guid";
			public const string Int16 = "Int16";
			public const string Int32 = "Int32";
			public const string Int64 = "Int64";
		}

		/// <summary>
		/// Drops the row references before the base class clears the field data.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			this.currentRecord = null;
			this.records = null;

			base.Dispose(disposing);
		}

		/// <summary>
		/// True only when the current batch is consumed and no further batch is pending.
		/// </summary>
		public override bool Eof { get { return this.position >= this.count && !this.hasMoreRecords; } }

		/// <summary>
		/// Reflects only the batch currently loaded into records.
		/// </summary>
		public override bool HasRows { get { return this.records != null && this.records.Count > 0; } }

		/// <summary>
		/// Example: with count 3, position 2 and hasMoreRecords false, position becomes 3, which is
		/// not below 3, so currentRecord is cleared and false is returned.
		/// </summary>
		public override bool Read()
		{
			this.position++;
			if (this.position >= this.count && this.hasMoreRecords)
			{
				if (!this.Retrieve())
				{
					this.currentRecord = null;
					return false;
				}

				// After a successful Retrieve, position is incremented once more, so the row read
				// is the one just after the position Retrieve leaves.
				this.position++;
			}

			if (this.position < this.count)
			{
				// PrepareCurrentRecord is a hook that every returned row passes through before the
				// getters see it.
				this.currentRecord = this.PrepareCurrentRecord(this.GetCurrentRecord());
				return true;
			}
			else
			{
				this.currentRecord = null;
				return false;
			}
		}

		/// <summary>
		/// An empty JArray entry becomes an empty JObject, so every field lookup on it yields null.
		/// Any other non-object entry fails the cast with InvalidCastException.
		/// </summary>
		protected virtual JObject GetCurrentRecord()
		{
			return this.records[this.position] is JArray && ((JArray)this.records[this.position]).Count == 0 ?
				new JObject() : (JObject)this.records[this.position];
		}

		protected virtual JObject PrepareCurrentRecord(JObject currentRecord)
		{
			return currentRecord;
		}

		/// <summary>
		/// Mirrors Read step for step, using RetrieveAsync and PrepareCurrentRecordAsync.
		/// ConfigureAwait(false) keeps continuations off the caller's synchronization context.
		/// </summary>
		public override async Task<bool> ReadAsync(CancellationToken cancellationToken = default)
		{
			position++;
			if (position >= count && hasMoreRecords)
			{
				if (!await RetrieveAsync(cancellationToken).ConfigureAwait(false))
				{
					currentRecord = null;
					return false;
				}

				position++;
			}
			if (this.position < this.count)
			{
				this.currentRecord = await PrepareCurrentRecordAsync(GetCurrentRecord(), cancellationToken).ConfigureAwait(false);
				return true;
			}

			currentRecord = null;
			return false;
		}

        protected virtual Task<JObject> PrepareCurrentRecordAsync(JObject currentRecord, CancellationToken cancellationToken = default)
		{
			return Task.FromResult(currentRecord);
		}

		/// <summary>
		/// Tries in order: a native boolean token; "true"/"false" text through bool.TryParse; then
		/// integer text, where positive is true and zero or negative is false (for example "2"
		/// gives true and "-1" gives false). Anything else goes to the explicit cast, whose
		/// exception is rewrapped.
		/// </summary>
		public override bool GetBoolean(int i)
		{
			try
			{
				var token = GetToken(i);

				if (token.Type == JTokenType.Boolean)
					return (bool)token;

				bool tbool;

				if (!bool.TryParse(token.ToString(), out tbool))
				{
					int toint = 0;
					if (!int.TryParse(token.ToString(), out toint))
						return (bool)token;

					return toint > 0 ? true : false;
				}

				return tbool;

			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.Boolean, i);
			}
		}

		/// <summary>
		/// Date tokens holding a DateTimeOffset are converted to the UTC instant. Plain DateTime
		/// tokens keep their ticks and are only relabelled as Utc, with no shift. Strings are
		/// parsed with the invariant culture, are assumed UTC when they carry no zone, and are
		/// adjusted to UTC; for example 10:00+02:00 yields 08:00 UTC.
		/// </summary>
		public override DateTime GetDateTime(int i)
		{
			try
			{
				var token = GetToken(i);

				if (token.Type == JTokenType.Date)
				{
					if (((JValue)token).Value is DateTimeOffset)
					{
						var offset = (DateTimeOffset)token;
						return offset.UtcDateTime;
					}
					return new DateTime(((DateTime)token).Ticks, DateTimeKind.Utc);
				}

				DateTime dateValue;

                bool parsed;
                if (!string.IsNullOrEmpty(dateTimeFormat))
                    parsed = DateTime.TryParseExact(token.ToString(), dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dateValue);
                else
                    parsed = DateTime.TryParse(token.ToString(),CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dateValue);

                // Throwing FormatException lets CustomizeException produce the "not recognized as
                // a valid DateTime" message.
                if (!parsed)
                    throw new FormatException();

				return dateValue;
			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.DateTime, i);
			}
		}

		public override byte GetByte(int i)
		{
			try
			{
				// The conversion goes through the token's IConvertible support; values outside
				// 0..255 raise OverflowException, which is rewrapped with the column details.
				return Convert.ToByte(GetToken(i));
			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.Byte, i);
			}
		}

		public override char GetChar(int i)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Follows the IDataReader chunking contract. A null buffer returns the total length, and
		/// an offset at or past the end returns 0. Otherwise it copies min(remaining, length)
		/// bytes; for example, with 10 bytes, fieldOffset 6 and length 8, it copies 4.
		/// </summary>
		public override long GetBytes(int ordinal, long fieldOffset, byte[] buffer, int bufferOffset, int length)
		{
			if (fieldOffset < 0L || fieldOffset > int.MaxValue)
			{
				throw new ArgumentException("Invalid source buffer offset:" + fieldOffset, "fieldOffset");
			}

			if (bufferOffset < 0)
			{
				throw new ArgumentException("Invalid destination buffer offset:" + bufferOffset, "bufferOffset");
			}

			if (length < 0)
			{
				throw new ArgumentException("Invalid length:" + length, "length");
			}

			object value = GetValue(ordinal);
			byte[] array;
			int num;
			try
			{
				// The value from GetValue must already be a byte[]; any other payload fails here
				// and is reported under the label "Bytes".
				array = (byte[])value;
			}
			catch (InvalidCastException exception)
			{
				throw CustomizeException(exception, "Bytes", ordinal);
			}

			if (buffer == null)
				return array.Length;
			if (fieldOffset >= array.Length)
				return 0;

			num = (int)Math.Min(array.Length - fieldOffset, length);
			Buffer.BlockCopy(array, (int)fieldOffset, buffer, bufferOffset, num);
			return num;
		}

		/// <summary>
		/// Uses the same chunking rules as GetBytes, applied to the field's text. A null string
		/// counts as empty, so it reports length 0.
		/// </summary>
		public override long GetChars(int ordinal, long fieldOffset, char[] buffer, int bufferOffset, int length)
		{
			if (fieldOffset < 0L || fieldOffset > int.MaxValue)
			{
				throw new ArgumentException("Invalid source buffer offset:" + fieldOffset, "fieldOffset");
			}

			if (bufferOffset < 0)
			{
				throw new ArgumentException("Invalid destination buffer offset:" + bufferOffset, "bufferOffset");
			}

			if (length < 0)
			{
				throw new ArgumentException("Invalid length:" + length, "length");
			}

			string text = GetString(ordinal) ?? string.Empty;

			if (buffer == null)
				return text.Length;
			if (fieldOffset >= text.Length)
				return 0;

			int count = (int)Math.Min(text.Length - fieldOffset, length);
			text.CopyTo((int)fieldOffset, buffer, bufferOffset, count);

			return count;
		}

		/// <summary>
		/// All parsing is delegated to ConvertToDecimal so that float and string tokens get their
		/// specific handling.
		/// </summary>
		public override decimal GetDecimal(int index)
		{
			try
			{
				return ConvertToDecimal(GetToken(index));
			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.Decimal, index);
			}
		}

		public override double GetDouble(int i)
		{
			try
			{
				return Convert.ToDouble(GetToken(i));
			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.Double, i);
			}
		}

		public override float GetFloat(int i)
		{
			try
			{
				return Convert.ToSingle(GetToken(i));
			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.Float, i);
			}
		}

		/// <summary>
		/// The token is cast to string and then parsed, so text that is not a GUID raises
		/// FormatException, which is then rewrapped.
		/// </summary>
		public override Guid GetGuid(int i)
		{
			try
			{
				return new Guid((string)GetToken(i));
			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.Guid, i);
			}
		}

		public override short GetInt16(int i)
		{
			try
			{
				return Convert.ToInt16(GetToken(i));
			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.Int16, i);
			}
		}

		public override int GetInt32(int i)
		{
			try
			{
				return Convert.ToInt32(GetToken(i));
			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.Int32, i);
			}
		}

		public override long GetInt64(int i)
		{
			try
			{
				return Convert.ToInt64(GetToken(i));
			}
			catch (Exception exception)
			{
				throw CustomizeException(exception, TypeName.Int64, i);
			}
		}

		/// <summary>
		/// Tokens that TypeUtils.IsEmpty accepts yield null. Arrays and objects come back as
		/// compact JSON text, and other scalars as their plain string form.
		/// </summary>
		public override string GetString(int i)
		{
			JToken token = GetToken(i);

			if (TypeUtils.IsEmpty(token))
				return null;

			if ((token.Type == JTokenType.Array) || (token.Type == JTokenType.Object))
				return token.ToString(Formatting.None);
			else
				return Convert.ToString(token);
		}

		/// <summary>
		/// Array fields always return JSON text, whatever their DbType. The other fields are
		/// dispatched on DbType to the typed getter. Binary returns the raw JValue payload, or null
		/// for non-value tokens. The default branch returns the raw payload and needs the token to
		/// be a JValue.
		/// </summary>
		public override object GetValue(int i)
		{
			var field = FieldsInfo[i];
			if (field.IsArray)
				return this.GetString(i);
			switch (field.DbType)
			{
				case DbType.String:
					return this.GetString(i);
				case DbType.Guid:
					return this.GetGuid(i);
				case DbType.Boolean:
					return this.GetBoolean(i);
				case DbType.Int16:
					return this.GetInt16(i);
				case DbType.Int32:
					return this.GetInt32(i);
				case DbType.Int64:
					return this.GetInt64(i);
				case DbType.Double:
					return this.GetDouble(i);
				case DbType.Decimal:
					return this.GetDecimal(i);
				case DbType.Single:
					return this.GetFloat(i);
				case DbType.Date:
				case DbType.DateTime:
				case DbType.Time:
					return GetDateTime(i);
				case DbType.DateTimeOffset:
                    return GetDateTimeOffset(i);
				case DbType.Binary:
					var val = this.GetToken(i);
					if (val is JValue)
						return ((JValue)val).Value;
					return null;
				default:
					return ((JValue)GetToken(i)).Value;
			}
		}

		/// <summary>
		/// Uses the same emptiness test as GetString, so a field that reads as null text is also
		/// reported as DB null.
		/// </summary>
		public override bool IsDBNull(int i)
		{
			return TypeUtils.IsEmpty(GetToken(i));
		}

		/// <summary>
		/// Float tokens are converted according to their boxed type. Strings containing an exponent
		/// are parsed with the invariant culture, so "1.5E3" gives 1500. Strings containing a comma
		/// are parsed with the current culture under NumberStyles.Any, so "1,5" means 1.5 where
		/// comma is the decimal separator and 15 where it is a group separator. Other strings use
		/// invariant conversion.
		/// </summary>
		private decimal ConvertToDecimal(JToken token)
		{
			if (token.Type == JTokenType.Float)
			{
				var jVal = ((JValue)token).Value;

				if (jVal is float)
					return Convert.ToDecimal((float)jVal);
				else if (jVal is double)
					//https://bugzilla.xamarin.com/show_bug.cgi?id=51322
					return Convert.ToDecimal((double)jVal);
				else if (jVal is decimal)
					return (decimal)jVal;
				else
					return Convert.ToDecimal(jVal);
			}
			else if (token.Type == JTokenType.String)
			{
				var value = (String)((JValue)token).Value;

				if (value.IndexOf("e", StringComparison.InvariantCultureIgnoreCase) != -1)
					return Decimal.Parse((string)((JValue)token).Value, NumberStyles.Any, CultureInfo.InvariantCulture);
				else if (value.IndexOf(",", StringComparison.InvariantCultureIgnoreCase) != -1)
					return Decimal.Parse((string)((JValue)token).Value, NumberStyles.Any, CultureInfo.CurrentCulture);
				else
					return Convert.ToDecimal(token, CultureInfo.InvariantCulture);
			}
			else
				return Convert.ToDecimal(token);
		}

		/// <summary>
		/// Format, overflow and cast errors are replaced by a new exception of the same type whose
		/// message adds the value, table, column and id. The new exception carries only that
		/// message. Every other exception is returned unchanged for the caller to throw.
		/// </summary>
		protected Exception CustomizeException(Exception ex, string typeName, int index)
		{
			string tableName;
			string columnName;
			string id;
			string value = AcquireFieldInfo(index, out tableName, out columnName, out id);

			var message = ex.Message;

			if (ex is FormatException)
			{
				// This message is copied from .Net realisation of a SqlDataReader and don't fully correspond to exception notification
				message = string.Format(@"'{0}' was not recognized as a valid {1}: [Table: ""{2}"", Column: ""{3}"", Id: '{4}']"
					, value, typeName, tableName, columnName, id);
				return new FormatException(message);
			}

			if (ex is OverflowException)
			{
				message = string.Format(@"{0}: [Value: '{1}', Table: ""{2}"", Column: ""{3}"", Id: '{4}']"
					, ex.Message, value, tableName, columnName, id);
				return new OverflowException(message);
			}

			if (ex is InvalidCastException)
			{
				message = string.Format(@"{0}: [Value: '{1}', Table: ""{2}"", Column: ""{3}"", Id: '{4}']"
					, ex.Message, value, tableName, columnName, id);
				return new InvalidCastException(message);
			}

			return ex;
		}

		/// <summary>
		/// Here id is always empty; overrides can supply one. The value text is null when the
		/// property is missing, and is an empty string when GetToken itself throws, so building the
		/// message never fails here.
		/// </summary>
		protected virtual string AcquireFieldInfo(int index, out string tableName, out string columnName, out string id)
		{
			tableName = FieldsInfo[index].Table;
			columnName = FieldsInfo[index].Name;
			id = "";
			try
			{
				return GetToken(index)?.ToString();
			}
			catch
			{
				return string.Empty;
			}
		}
	}
}
