/*
 * Builds one QuickBooks XML query request whose opening tag is the object name followed by
 * QbXmlConstants.ReqQuerySuffix. One of three Begin methods opens it: plain, with iterator
 * attributes taken from parameters, or metadata-only. End writes the extra Filters elements and
 * closes the tag and envelope. Values that depend on command parameters are added as placeholders
 * whose Format runs later against the parameter set, while the Append...Value methods format a
 * known value at once. Both paths use the same static helpers, so a placeholder and an immediate
 * value yield the same text.
 */
using System;
using System.Data;

using Devart.Connectivity;
using static Devart.Connectivity.Query;
using static Devart.Connectivity.XmlQuery;

namespace Devart.Data.QuickBooksDesktop
{
	internal class SelectXmlQuery : BaseQuery
	{
		/// <summary>
		/// This is set only by BeginIteratorRequest and is never reset on the instance.
		/// </summary>
		private bool hasIterator;

		private int filterIdParamIndex;

		private string filterId;

		public bool HasIterator
		{
			get
			{
				return this.hasIterator;
			}
		}
		private void SetHasIterator(bool value)
		{
			this.hasIterator = value;
		}

		public int FilterIdParamIndex
		{
			get
			{
				return this.filterIdParamIndex;
			}
			set
			{
				this.filterIdParamIndex = value;
			}
		}

		public string FilterId
		{
			get
			{
				return this.filterId;
			}
			set
			{
				this.filterId = value;
			}
		}

		public SelectXmlQuery(string name, string objectName) : base(name, objectName)
		{
			// -1 is the starting value of FilterIdParamIndex, before any caller assigns one.
			this.FilterIdParamIndex = -1;
		}

		public override void BeginRequest()
		{
			this.BeginEnvelope();
			base.BeginTag(this.objectName + QbXmlConstants.ReqQuerySuffix, string.Empty);
			base.StartTagBody();
		}

		public void BeginIteratorRequest(int iteratorParamIndex, int iteratorIdParamIndex)
		{
			this.SetHasIterator(true);
			this.BeginEnvelope();
			base.BeginTag(this.objectName + QbXmlConstants.ReqQuerySuffix, string.Empty);
			// The iterator and iteratorID attributes are filled from the parameters at these
			// indexes when the request is formatted.
			base.AppendAttributePlaceholder("iterator", iteratorParamIndex, null);
			base.AppendAttributePlaceholder("iteratorID", iteratorIdParamIndex, null);
			base.StartTagBody();
		}

		public void BeginMetaDataOnlyRequest()
		{
			this.BeginEnvelope();
			base.BeginTag(this.objectName + QbXmlConstants.ReqQuerySuffix, string.Empty);
			// The metaData attribute is written with the fixed value metaDataOnly.
			base.AppendAttributeValue("metaData", "metaDataOnly", DbType.String, null);
			base.StartTagBody();
		}

		/// <summary>Elements (tag, value) the request carries after its filters.</summary>
		public System.Collections.Generic.Dictionary<string, string> Filters { get; } = new System.Collections.Generic.Dictionary<string, string>();

		/// <summary>
		/// Each Filters entry is written as its own element after the body, in the dictionary's
		/// enumeration order. The request tag is closed before base.End finishes the envelope.
		/// </summary>
		public override void End()
		{
			foreach (var filter in this.Filters)
			{
				base.BeginTagValue(filter.Key, string.Empty);
				base.StartTagBody();
				base.AppendValue(filter.Value);
				base.EndTag();
			}
			base.EndTag();
			base.End();
		}

		protected override string FormatValue(object e, DbType @as, IMetadataArgument bf)
		{
			return base.FormatValue(e, @as, bf);
		}

		public void AppendIncrementDecrementPlaceholder(int index, IMetadataObjectField field, bool increment)
		{
			SelectXmlQuery.IncrementDecrementPlaceholder placeholder = new SelectXmlQuery.IncrementDecrementPlaceholder(this, index, (IMetadataObjectField)field, increment);
			base.AddPlaceholder(placeholder);
		}

		public void AppendIncrementDecrementValue(object value, IMetadataObjectField field, bool increment)
		{
			// The value is shifted first and then written with the field's DbType, matching what
			// IncrementDecrementPlaceholder produces later.
			value = SelectXmlQuery.IncrementDecrementValue(value, ((IMetadataColumn)field).DbType, increment);
			base.AppendValue(value, ((IMetadataColumn)field).DbType, field);
		}

		public void AppendBoolEnumPlaceholder(Tuple<int, int> indexes, object defaultValue, IMetadataObjectField field)
		{
			SelectXmlQuery.BoolEnumPlaceholder placeholder = new SelectXmlQuery.BoolEnumPlaceholder(this, indexes, defaultValue, field);
			base.AddPlaceholder(placeholder);
		}

		public void AppendBoolEnumValue(Tuple<object, object> values, IMetadataObjectField field)
		{
			QuickBooksDesktopMetadataField quickBooksDesktopMetadataField = (QuickBooksDesktopMetadataField)field;
			// The field's Filter must be a ScopeFilter whose Child is a BoolEnumFilter, or these
			// casts throw.
			string str = SelectXmlQuery.ProcessBoolEnumValues(values, (BoolEnumFilter)((ScopeFilter)quickBooksDesktopMetadataField.Filter).Child);
			base.AppendValue(str, DbType.String, null);
		}

		public void AppendSurrogateKeyPlaceholder(int index, IMetadataObjectField field, bool parentPart)
		{
			SelectXmlQuery.SurrogateKeyPlaceholder placeholder = new SelectXmlQuery.SurrogateKeyPlaceholder(index, (IMetadataArgument)field, parentPart);
			base.AddPlaceholder(placeholder);
		}

		public void AppendSurrogateKeyValue(object value, IMetadataObjectField field, bool parentPart)
		{
			string str = SelectXmlQuery.ParseSurrogateKey(value, parentPart);
			base.AppendValue(str, DbType.String, null);
		}

		/// <summary>
		/// Null and DBNull pass through unchanged. A DateTime moves by one second and a Date by one
		/// whole day, and any other type is returned unchanged. Strings are parsed with
		/// DateTime.Parse, and a TimeSpan becomes a UTC DateTime with the same ticks.
		/// </summary>
		protected static object IncrementDecrementValue(object value, DbType dbType, bool increment)
		{
			object result;
			if (value == null || value is DBNull)
			{
				result = value;
			}
			else if (dbType == DbType.DateTime)
			{
				DateTime dateTime = (value is string) ? DateTime.Parse((string)value) : ((value is TimeSpan) ? new DateTime(((TimeSpan)value).Ticks, DateTimeKind.Utc) : ((DateTime)value));
				dateTime = (increment ? dateTime.AddSeconds(1.0) : dateTime.AddSeconds(-1.0));
				result = dateTime;
			}
			else if (dbType == DbType.Date)
			{
				DateTime dateTime = (value is string) ? DateTime.Parse((string)value) : ((DateTime)value);
				dateTime = (increment ? dateTime.AddDays(1.0) : dateTime.AddDays(-1.0));
				result = dateTime;
			}
			else
			{
				result = value;
			}
			return result;
		}

		/// <summary>
		/// The first value selects TrueValue or FalseValue, and a second value that differs
		/// switches to AllValue. For example, (true, null) and (true, true) give TrueValue, while
		/// (true, false) gives AllValue.
		/// </summary>
		protected static string ProcessBoolEnumValues(Tuple<object, object> values, BoolEnumFilter filter)
		{
			bool flag = Convert.ToBoolean(values.Item1);
			string text = flag ? filter.TrueValue : filter.FalseValue;
			if (values.Item2 != null)
			{
				bool flag2 = Convert.ToBoolean(values.Item2);
				if (flag ^ flag2)
				{
					text = filter.AllValue;
				}
			}
			return text;
		}

		/// <summary>
		/// The key is split on '_' with empty parts dropped. For 12_34, the parent part is 12 and
		/// the other part is 34. A single part such as 34, or _34 after dropping the empty entry,
		/// gives an empty parent part and 34 otherwise. Three or more parts, or a non-string value,
		/// give an empty string.
		/// </summary>
		public static string ParseSurrogateKey(object value, bool parentPart)
		{
			string text = value as string;
			string result = string.Empty;
			if (text != null)
			{
				string[] array = text.Split(new char[]
				{
					'_'
				}, StringSplitOptions.RemoveEmptyEntries);
				if (array.Length == 2)
				{
					result = (parentPart ? array[0] : array[1]);
				}
				else if (array.Length == 1)
				{
					result = (parentPart ? string.Empty : array[0]);
				}
			}
			return result;
		}

		private sealed class BoolEnumPlaceholder : CustomNodePlaceholder
		{
			private SelectXmlQuery query;

			private Tuple<int, int> indexes;

			private object defaultValue;

			/// <summary>
			/// The base index is -1 because this placeholder reads its two parameter indexes
			/// itself.
			/// </summary>
			public BoolEnumPlaceholder(SelectXmlQuery query, Tuple<int, int> indexes, object defaultValue, IMetadataObjectField field) : base(-1, field, null)
			{
				this.query = query;
				this.indexes = indexes;
				this.defaultValue = defaultValue;
			}

			public override string Format(IParameters parameters)
			{
				QuickBooksDesktopMetadataField quickBooksDesktopMetadataField = (QuickBooksDesktopMetadataField)this.MetadataArgument;
				object item = parameters[this.indexes.Item1].Value;
				// An Item2 index of -1 means there is no second parameter, and defaultValue takes
				// its place.
				object item2 = (this.indexes.Item2 > -1) ? parameters[this.indexes.Item2].Value : this.defaultValue;
				string str = SelectXmlQuery.ProcessBoolEnumValues(new Tuple<object, object>(item, item2), (BoolEnumFilter)((ScopeFilter)quickBooksDesktopMetadataField.Filter).Child);
				return this.query.FormatValue(str, DbType.String, null);
			}
		}

		private sealed class IncrementDecrementPlaceholder : CustomNodePlaceholder
		{
			private SelectXmlQuery query;

			private bool increment;

			public IncrementDecrementPlaceholder(SelectXmlQuery query, int index, IMetadataObjectField field, bool increment) : base(index, field, null)
			{
				this.query = query;
				this.increment = increment;
			}

			public override string Format(IParameters parameters)
			{
				object value = SelectXmlQuery.IncrementDecrementValue(parameters[this.Index].Value, ((IMetadataColumn)this.MetadataArgument).DbType, this.increment);
				return this.query.FormatValue(value, ((IMetadataColumn)this.MetadataArgument).DbType, this.MetadataArgument);
			}
		}

		internal class SurrogateKeyPlaceholder : CustomNodePlaceholder
		{
			private bool parentPart;

			public SurrogateKeyPlaceholder(int index, IMetadataArgument argument, bool parentPart) : base(index, argument, null)
			{
				this.parentPart = parentPart;
			}

			public override string Format(IParameters parameters)
			{
				// The key part is XML-escaped here directly rather than passed through a query's
				// FormatValue.
				return System.Security.SecurityElement.Escape(SelectXmlQuery.ParseSurrogateKey(parameters[this.Index].Value, this.parentPart));
			}
		}
	}
}
