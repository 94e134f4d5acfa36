/*
 * Builds a text template by appending literal fragments and recording placeholders at the text
 * position where each one was added, then renders it against a parameter set by splicing formatted
 * parameter values into those positions. Format walks the recorded positions, and each
 * placeholder's value passes through FormatPlaceholderValue and FormatValue, which turn a value
 * into text by its DbType using the configurable literal and date/time format properties.
 * ConvertValue applies the same per-DbType rules but returns typed values instead of text.
 * StaticRowsQuery reuses the placeholder type to build rows of named values, resolving them to raw
 * parameter values rather than text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.Data;

namespace Devart.Connectivity
{
	public abstract class Query : QueryBase, IParametersFormatter
	{
		#region Fields

		/// <summary>
		/// Maps a character offset in strValue to the placeholders inserted at that offset, in the
		/// order they were added; placeholders added with no text between them share one list.
		/// </summary>
		protected Dictionary<int, List<Placeholder>> placeholders;
		/// <summary>
		/// Accumulated literal text of the query; placeholder offsets index into this string.
		/// </summary>
		protected string strValue = "";

		#endregion

		#region Constructors

		public Query()
		{
			this.placeholders = new Dictionary<int, List<Placeholder>>();

      // Composite format wrapped around string-typed values; the default "{0}" leaves the value
      // unchanged.
      this.StringFormat = "{0}";

			this.NullLiteral = "null";
			this.TrueLiteral = "true";
			this.FalseLiteral = "false";

			this.DateFormat = "yyyy-MM-dd";
			this.TimeFormat = "HH:mm:ss";
			this.DateTimeFormat = "yyyy-MM-ddTHH:mm:ssZ";
			this.DateTimeOffsetFormat = "yyyy-MM-ddTHH:mm:ss.ffffffzzz";
		}

		#endregion

		#region Properties

		public virtual string StringFormat { set; get; }

		public virtual string NullLiteral { set; get; }
		public virtual string TrueLiteral { set; get; }
		public virtual string FalseLiteral { set; get; }

		public virtual string DateFormat { set; get; }
		public virtual string TimeFormat { set; get; }
		public virtual string DateTimeFormat { set; get; }
		public virtual string DateTimeOffsetFormat { set; get; }

		#endregion

		#region Methods

		public void Append(string str)
		{
			strValue += str;
		}

		public void TrimLastLetter()
		{
			// Drops the final character; on an empty string Substring(0, -1) throws
			// ArgumentOutOfRangeException.
			strValue = strValue.Substring(0, strValue.Length - 1);
		}

		public virtual Placeholder AppendPlaceholder(int ordinal, IMetadataArgument mdArg = null, object defValue = null)
		{
			Placeholder placeholder = new Placeholder(ordinal, mdArg, defValue);
			this.AddPlaceholder(placeholder);
			return placeholder;
		}

		public virtual Placeholder AppendArrayPlaceholder(int ordinal, IMetadataArgument mdArg, string arrayElementType, object defaultValue = null)
		{
			ArrayPlaceholder placeholder = new ArrayPlaceholder(ordinal, mdArg, arrayElementType, defaultValue);
			this.AddPlaceholder(placeholder);
			return placeholder;
		}

		/// <summary>
		/// Keys the placeholder by the current text length, so it is rendered right after the text
		/// appended so far and before anything appended later.
		/// </summary>
		public void AddPlaceholder(Placeholder placeholder)
		{
			if (!placeholders.ContainsKey(strValue.Length))
				placeholders.Add(strValue.Length, new List<Placeholder>());

			placeholders[strValue.Length].Add(placeholder);
		}

		/// <summary>
		/// Copies the text between consecutive recorded offsets, inserting each offset's
		/// placeholder values, then the tail after the last offset. Example: after Append("a="), a
		/// placeholder at 2, Append("&amp;b=") and a placeholder at 5, the output is "a=" + value0
		/// + "&amp;b=" + value1, with nothing left after offset 5. It relies on the dictionary
		/// being enumerated in ascending offset order.
		/// </summary>
		public virtual object Format(IParameters parameters)
		{
			StringBuilder sb = new StringBuilder();
			Int32 beginIndex = 0;

			foreach (KeyValuePair<int, List<Placeholder>> placeholder in placeholders)
			{
				sb.Append(strValue.Substring(beginIndex, placeholder.Key - beginIndex));

				foreach (Placeholder ph in placeholder.Value)
				{
					sb.Append(FormatPlaceholderValue(ph, parameters));
				}

				beginIndex = placeholder.Key;
			}

			if (beginIndex < strValue.Length)
				sb.Append(strValue.Substring(beginIndex, strValue.Length - beginIndex));

			return sb.ToString();
		}

		/// <summary>
		/// The base class has no cloning; subclasses such as UriQuery override it.
		/// </summary>
		public virtual Query DeepClone()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The argument receives this query's text and a new dictionary with copied lists, while
		/// the Placeholder objects themselves are shared between both queries.
		/// </summary>
		protected virtual void CopyTo(Query from)
		{
			from.strValue = this.strValue;
			from.placeholders = this.placeholders.ToDictionary(x => x.Key, y => new List<Placeholder>(y.Value));
		}

		/// <summary>
		/// Only a null parameter value falls back to DefaultValue; DBNull is passed on and rendered
		/// as NullLiteral. Array placeholders are routed to FormatArrayPlaceholder, which throws
		/// here unless a subclass overrides it.
		/// </summary>
		protected virtual string FormatPlaceholderValue(Placeholder placeholder, IParameters parameters)
		{
			object value = parameters[placeholder.Index].Value;
			if (value == null)
				value = placeholder.DefaultValue;

			if (placeholder is ArrayPlaceholder)
				return FormatArrayPlaceholder((ArrayPlaceholder)placeholder, value);

			return this.FormatValue(value, parameters[placeholder.Index].DbType, placeholder.MetadataArgument);
		}

		protected virtual string FormatArrayPlaceholder(ArrayPlaceholder arrayPlaceholder, object value)
		{
			throw new NotSupportedException("Array placeholder is not supported.");
		}

		/// <summary>
		/// Returns NullLiteral for null or DBNull; otherwise maps enumeration names to values and
		/// renders by DbType with invariant culture. Only InvalidCastException is rewrapped into a
		/// message naming the value and type; FormatException or OverflowException from parsing and
		/// Convert calls propagate unchanged.
		/// </summary>
		protected virtual string FormatValue(object value, DbType type, IMetadataArgument mdArg)
		{
			string s;
			if (value == null || value is DBNull)
				s = NullLiteral;
			else
			{
				// Looks the value up first by enumeration name, then by enumeration value, both
				// case-insensitive; "active" matching a member named Active becomes that member's
				// Value, and an unmatched value is kept as is.
				if (mdArg != null && value != null && !(value is DBNull)
					&& mdArg.EnumValues != null && mdArg.EnumValues.Length > 0)
				{
					IMetadataEnumValue enumValue = mdArg.EnumValues.FirstOrDefault(v => string.Equals(v.Name, value.ToString(), StringComparison.InvariantCultureIgnoreCase));
					if (enumValue == null)
						enumValue = mdArg.EnumValues.FirstOrDefault(v => string.Equals(v.Value, value.ToString(), StringComparison.InvariantCultureIgnoreCase));
					value = enumValue == null ? value : (Object)enumValue.Value;
				}

				try
				{
					switch (type)
					{
						case DbType.AnsiString:
						case DbType.String:
						case DbType.AnsiStringFixedLength:
						case DbType.StringFixedLength:
              // A DateTime sent as text uses DateFormat when its time of day is exactly midnight
              // and DateTimeFormat otherwise, so midnight values lose their time part.
              if (value is DateTime) {
                DateTime dt = (DateTime)value;
                if (dt.TimeOfDay.Ticks == 0)
                  s = String.Format(StringFormat, dt.ToString(DateFormat, CultureInfo.InvariantCulture));
                else
                  s = String.Format(StringFormat, dt.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
              } else
							s = String.Format(StringFormat, value);
							break;
						case DbType.Date:
							// Strings are parsed with DateTime.Parse under the current culture;
							// any other value must already be a DateTime or the cast throws
							// InvalidCastException.
							s = (value is string ? DateTime.Parse((string)value) : (DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
							break;
						case DbType.DateTime:
						case DbType.DateTime2:
							// A TimeSpan is turned into a UTC DateTime with the same tick count,
							// then passes through the GetDateTime of the converter from
							// ConverterFactory before DateTimeFormat renders it.
							s = ConverterFactory.GetConverter(DbType.DateTime).GetDateTime(value is string ? DateTime.Parse((string)value) : value is TimeSpan ? new DateTime(((TimeSpan)value).Ticks, DateTimeKind.Utc) : (DateTime)value).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
							break;
						case DbType.Time:
							// A TimeSpan becomes a DateTime of the same ticks, so TimeFormat shows
							// only its time of day: 1 h 30 min gives "01:30:00", and 25 h gives
							// "01:00:00" because whole days go into the date part.
							s = (value is string ? DateTime.Parse((string)value) : value is TimeSpan ? new DateTime(((TimeSpan)value).Ticks, DateTimeKind.Utc) : (DateTime)value).ToString(TimeFormat, CultureInfo.InvariantCulture);
							break;
						case DbType.DateTimeOffset:
							// The DateTimeOffset constructor gives a UTC DateTime offset zero and
							// other DateTime kinds the local offset.
							s = (value is string ? DateTimeOffset.Parse((string)value) : value is DateTime ? new DateTimeOffset((DateTime)value) : (DateTimeOffset)value).ToString(DateTimeOffsetFormat, CultureInfo.InvariantCulture);
							break;
						case DbType.Binary:
							Byte[] bytes = value as Byte[];
							// Non-array values and empty arrays both render as an empty string.
							if (bytes != null && bytes.Length > 0)
                s = Convert.ToBase64String(bytes);
							else
								s = string.Empty;
							break;
						case DbType.Guid:
							Guid guid;
							// Accepts Guid text, a 16-byte array or a Guid; any other type fails
							// the cast.
							if (value is string)
								guid = new Guid((string)value);
							else if (value is Byte[])
								guid = new Guid((Byte[])value);
							else
								guid = (Guid)value;

							s = guid.ToString();
							break;
						case DbType.Boolean:
							// Strings "0" and "1" become false and true; any other value goes to
							// Convert.ToBoolean, which also accepts "True"/"False" text and
							// numbers, non-zero meaning true.
							if (value is string && (string)value == "0")
								value = false;
							else if (value is string && (string)value == "1")
								value = true;

							s = Convert.ToBoolean(value) ? TrueLiteral : FalseLiteral;
							break;
						case DbType.Double:
							// A Single is widened through its invariant text, so 0.1f yields 0.1
							// rather than 0.100000001490116; "g15" then keeps at most 15
							// significant digits.
							if (value is Single)
								s = Convert.ToDouble(((Single)value).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture).ToString("g15", CultureInfo.InvariantCulture.NumberFormat);
							else
								s = Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("g15", CultureInfo.InvariantCulture.NumberFormat);
							break;
						case DbType.Currency:
						case DbType.Decimal:
						case DbType.VarNumeric:
							// "g29" keeps up to 29 significant digits, the full precision of
							// decimal.
							s = Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString("g29", CultureInfo.InvariantCulture.NumberFormat);
							break;
						case DbType.Single:
							s = Convert.ToSingle(value, CultureInfo.InvariantCulture).ToString("g15", CultureInfo.InvariantCulture.NumberFormat);
							break;
						case DbType.SByte:
							// Integer conversions throw OverflowException when the value is
							// outside the target range, such as 300 for SByte.
							s = Convert.ToSByte(value).ToString(CultureInfo.InvariantCulture);
							break;
						case DbType.Int16:
							s = Convert.ToInt16(value).ToString(CultureInfo.InvariantCulture);
							break;
						case DbType.Int32:
							s = Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture);
							break;
						case DbType.Int64:
							s = Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
							break;
						case DbType.Byte:
							s = Convert.ToByte(value).ToString(CultureInfo.InvariantCulture);
							break;
						case DbType.UInt16:
							s = Convert.ToUInt16(value).ToString(CultureInfo.InvariantCulture);
							break;
						case DbType.UInt32:
							s = Convert.ToUInt32(value).ToString(CultureInfo.InvariantCulture);
							break;
						case DbType.UInt64:
							s = Convert.ToUInt64(value).ToString(CultureInfo.InvariantCulture);
							break;
						default:
							// DbTypes not listed above fall back to invariant-culture
							// Convert.ToString.
							s = Convert.ToString(value, CultureInfo.InvariantCulture);
							break;
					}
				}
				catch (InvalidCastException)
				{
					if (mdArg != null && !String.IsNullOrEmpty(mdArg.Name) && !String.IsNullOrEmpty(mdArg.ParentName))
						throw new Exception(String.Format("Cannot convert value '{0}' to value of type '{1}' for '{2}' of '{3}'.", value, type.ToString(), mdArg.Name, mdArg.ParentName));
					else
						throw new Exception(String.Format("Cannot convert value '{0}' to value of type '{1}'.", value, type.ToString()));
				}
			}

			return s;
		}

		/// <summary>
		/// Applies FormatValue's per-DbType rules but returns typed values instead of text: null or
		/// DBNull become null, string-typed and unlisted DbTypes keep the value after enumeration
		/// mapping, and a DateTimeOffset given for a DateTime type becomes its UTC DateTime. Any
		/// exception during conversion is replaced by one naming the value and type, plus the Name
		/// and ParentName of mdArg when it is set.
		/// </summary>
		protected virtual object ConvertValue(object value, DbType type, IMetadataArgument mdArg)
		{
			if (value != null && !(value is DBNull))
			{
				if (mdArg != null && mdArg.EnumValues != null && mdArg.EnumValues.Length > 0)
				{
					IMetadataEnumValue enumValue = mdArg.EnumValues.FirstOrDefault(v => string.Equals(v.Name, value.ToString(), StringComparison.InvariantCultureIgnoreCase));
					if (enumValue == null)
						enumValue = mdArg.EnumValues.FirstOrDefault(v => string.Equals(v.Value, value.ToString(), StringComparison.InvariantCultureIgnoreCase));
					value = enumValue == null ? value : (Object)enumValue.Value;
				}
				try
				{
					switch (type)
					{
						case DbType.Boolean:
							if (value is string && (string)value == "0")
								value = false;
							else if (value is string && (string)value == "1")
								value = true;
							else
								value = Convert.ToBoolean(value);
							break;
						case DbType.Date:
							value = value is string ? DateTime.Parse((string)value) : (DateTime)value;
							break;
						case DbType.DateTime:
						case DbType.DateTime2:
							value = value is string ? DateTime.Parse((string)value) 
									: value is TimeSpan ? new DateTime(((TimeSpan)value).Ticks, DateTimeKind.Utc)
									: value is DateTimeOffset ? ((DateTimeOffset)value).UtcDateTime
									: (DateTime)value;
							break;
						case DbType.Time:
							value = value is string ? DateTime.Parse((string)value) : value is TimeSpan ? new DateTime(((TimeSpan)value).Ticks, DateTimeKind.Utc) : (DateTime)value;
							break;
						case DbType.DateTimeOffset:
							value = value is string ? DateTimeOffset.Parse((string)value) : value is DateTime ? new DateTimeOffset((DateTime)value) : (DateTimeOffset)value;
							break;
						case DbType.Guid:
							if (value is string)
								value = new Guid((string)value);
							else if (value is Byte[])
								value = new Guid((Byte[])value);
							else
								value = (Guid)value;
							break;
						case DbType.Double:
							if (value is Single)
								value = Convert.ToDouble(((Single)value).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
							else
								value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
							break;
						case DbType.Currency:
						case DbType.Decimal:
						case DbType.VarNumeric:
							value = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
							break;
						case DbType.Single:
							value = Convert.ToSingle(value, CultureInfo.InvariantCulture);
							break;
						case DbType.SByte:
							value = Convert.ToSByte(value);
							break;
						case DbType.Int16:
							value = Convert.ToInt16(value);
							break;
						case DbType.Int32:
							value = Convert.ToInt32(value);
							break;
						case DbType.Int64:
							value = Convert.ToInt64(value);
							break;
						case DbType.Byte:
							value = Convert.ToByte(value);
							break;
						case DbType.UInt16:
							value = Convert.ToUInt16(value);
							break;
						case DbType.UInt32:
							value = Convert.ToUInt32(value);
							break;
						case DbType.UInt64:
							value = Convert.ToUInt64(value);
							break;
					}

				}
				catch
				{
					string message = "";
					if (mdArg != null)
						message += String.Format("Invalid value for the field '{0}' of the table '{1}'. ", mdArg.Name, mdArg.ParentName);
					message += String.Format("The value '{0}' can not be converted into the type '{1}'.", value.ToString(), type.ToString());
					throw new Exception(message);
				}
			}
			else
				value = null;
			return value;
		}
		#endregion

		#region Placeholder

		/// <summary>
		/// Records which parameter position (Index) fills a spot, optional metadata used for
		/// enumeration mapping and error messages, and a fallback used when the parameter value is
		/// null. The parameterless constructor leaves Index at 0.
		/// </summary>
		public class Placeholder
		{
			public Placeholder()
			{
			}

			public Placeholder(int index)
			{
				this.Index = index;
			}

			public Placeholder(int index, IMetadataArgument mdArg, object defValue = null) : this(index)
			{
				this.MetadataArgument = mdArg;
				this.DefaultValue = defValue;
			}

			public Int32 Index { get; private set; }
			public IMetadataArgument MetadataArgument { get; private set; }
			public object DefaultValue { get; private set; }
		}

		public class ArrayPlaceholder : Placeholder
		{
			public ArrayPlaceholder(Int32 index, IMetadataArgument mdArg, string arrayElementType, object defaultValue = null) : base(index, mdArg, defaultValue)
			{
				// Array placeholders require metadata; this check runs after the base constructor
				// has stored the values.
				if (mdArg == null)
					throw new ArgumentNullException("mdArg");

				this.ArrayElementType = arrayElementType;
			}

			public string ArrayElementType { get; private set; }
		}
		#endregion
	}

	/// <summary>
	/// Collects rows of name/value pairs instead of text: NewRow starts a row, AppendValue and
	/// AppendPlaceholder fill the most recent one, and Format returns the rows with placeholders
	/// replaced by raw parameter values. The base class's text and offset-keyed placeholders are
	/// not used by this Format.
	/// </summary>
	public class StaticRowsQuery : Query, IParametersFormatter
	{
		List<Dictionary<string, object>> rows;
		Dictionary<string, object> currentRow;

		public StaticRowsQuery()
		{
			this.rows = new List<Dictionary<string, object>>();
		}

		public void AppendValue(string name, object value)
		{
			if (this.currentRow == null)
				throw new InvalidOperationException("You have to invoke NewRow() method before filling the row.");

      // Dictionary.Add throws ArgumentException if the name already exists in the current row.
      this.currentRow.Add(name, value);
		}

		public override Placeholder AppendPlaceholder(int ordinal, IMetadataArgument mdArg = null, object defValue = null)
		{
			if (this.currentRow == null)
				throw new InvalidOperationException("You have to invoke NewRow() method before filling the row.");

			// mdArg supplies the row key here, so this overload needs non-null metadata.
			return this.AppendPlaceholder(mdArg.Name, ordinal, mdArg, defValue);
		}

		public Placeholder AppendPlaceholder(string name, int ordinal, IMetadataArgument mdArg = null, object defValue = null)
		{
			if (this.currentRow == null)
				throw new InvalidOperationException("You have to invoke NewRow() method before filling the row.");

			// Stored in the row rather than through AddPlaceholder, so it has no text offset.
			Placeholder placeholder = new Placeholder(ordinal, mdArg, defValue);
			this.currentRow.Add(name, placeholder);
			return placeholder;
		}

		public void NewRow()
		{
			// Earlier rows stay in rows but can no longer be filled once a new row becomes
			// current.
			this.currentRow = new Dictionary<string, object>();
			this.rows.Add(this.currentRow);
		}

		public override object Format(IParameters parameters)
		{
			List<Dictionary<string, object>> formattedRows = new List<Dictionary<string, object>>();

			foreach (Dictionary<string, object> row in this.rows)
			{
				Dictionary<string, object> formattedRow = new Dictionary<string, object>();
				formattedRows.Add(formattedRow);

				foreach (KeyValuePair<string, object> item in row)
				{
          // Values are not converted by DbType; a null parameter value falls back to the
          // placeholder's DefaultValue, while DBNull is kept.
          if (item.Value is Placeholder)
						formattedRow.Add(item.Key, parameters[((Placeholder)item.Value).Index].Value ?? ((Placeholder)item.Value).DefaultValue);
					else
						formattedRow.Add(item.Key, item.Value);
				}
			}

			return formattedRows;
		}
	}

}
