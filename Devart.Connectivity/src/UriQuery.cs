/*
 * Builds request URI text on top of Query, passing every formatted value through
 * ShimUtils.EscapeDataString and tracking whether a query string has started, so parameters get
 * "?" first and "&" afterwards. Nullable placeholders add a whole name=value pair only when a
 * value is present and share that flag, which Format resets so each rendering begins with "?"
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Devart.Connectivity
{
	public class UriQuery : Query
	{
		#region Constructors

		public UriQuery()
	  {
		}

		#endregion

		#region Properties
		#endregion

		#region Methods
		/// <summary>
		/// True once a "?" has been written, either while building or by a nullable placeholder
		/// during formatting.
		/// </summary>
		protected bool hasParameters;

		public void AppendValue(object value, DbType dbType = DbType.String, IMetadataArgument mdArg = null)
		{
			Append(FormatValue(value, dbType, mdArg));
		}

		public void AppendUriParameterDelimiter()
		{
			if (hasParameters)
				Append("&");
			else
			{
				Append("?");
				hasParameters = true;
			}
		}

		public void AppendUriPathSeparator()
		{
			Append("/");
		}

		public void AppendNullPlaceholder(int ordinal, string propertyName, IMetadataArgument mdArg = null, object defValue = null)
		{
			NullablePlaceholder placeholder = new NullablePlaceholder(ordinal, propertyName, mdArg, defValue);
			this.AddPlaceholder(placeholder);
		}

		protected override string FormatValue(object value, DbType type, IMetadataArgument mdArg)
		{
			// The base FormatPlaceholderValue calls this override, so ordinary placeholder values
			// and NullLiteral are escaped as well.
			return ShimUtils.EscapeDataString(base.FormatValue(value, type, mdArg));
		}

		#region Placeholders

		/// <summary>
		/// Lets a subclass produce its own text from the parameters; that text is returned without
		/// escaping. The parameterless constructor sets Index to -1.
		/// </summary>
		public abstract class CustomPlaceholder : Placeholder
		{
			public CustomPlaceholder() : this(-1)
			{
			}

			public CustomPlaceholder(Int32 index) : this(index, null)
			{
			}

			public CustomPlaceholder(Int32 index, IMetadataArgument mdArg, object defValue = null) : base(index, mdArg, defValue)
			{
			}

			public abstract string FormatValue(IParameters parameters);
		}

		public class NullablePlaceholder : Placeholder
		{
			public NullablePlaceholder(Int32 index, string propertyName, IMetadataArgument mdArg = null, object defValue = null) : base(index, mdArg, defValue)
			{
				this.PropertyName = propertyName;
			}

			public virtual string PropertyName { get; }
		}

		#endregion

		protected override string FormatPlaceholderValue(Query.Placeholder placeholder, IParameters parameters)
		{
			CustomPlaceholder customPlaceholder = placeholder as CustomPlaceholder;
			if (customPlaceholder != null)
				return customPlaceholder.FormatValue(parameters);

			NullablePlaceholder nullablePlaceholder = placeholder as NullablePlaceholder;
			if (nullablePlaceholder != null)
			{
				object value = parameters[nullablePlaceholder.Index].Value;
				if ((value == null || Convert.IsDBNull(value)) && nullablePlaceholder.DefaultValue != null)
					value = nullablePlaceholder.DefaultValue;

				// With no value and no default, the whole pair is omitted.
				if (value == null || Convert.IsDBNull(value))
					return String.Empty;

				string s = this.FormatValue(value, parameters[nullablePlaceholder.Index].DbType, nullablePlaceholder.MetadataArgument);

				string format = String.Format("{0}{1}={2}", hasParameters ? "&" : "?", nullablePlaceholder.PropertyName, s);
				// Pairs top=5 and skip=10 render as "?top=5&skip=10"; if top is null, skip gets
				// "?skip=10". This flag records that formatting, not building, opened the query
				// string.
				hasParametersSetByPlaceholder |= !hasParameters;
				hasParameters = true;

				return format;
			}

			return base.FormatPlaceholderValue(placeholder, parameters);
		}

		private bool hasParametersSetByPlaceholder = false;

		public override object Format(IParameters parameters)
		{
			// Clears what the previous rendering left so the first pair again starts with "?"; if
			// a delimiter was written while building, hasParameters stays set.
			if (hasParametersSetByPlaceholder)
				hasParameters = false;

			return base.Format(parameters);
		}

		public override Query DeepClone()
		{
			UriQuery clone = new UriQuery();
			this.CopyTo(clone);
			return clone;
		}

		/// <summary>
		/// The clone must be a UriQuery; both delimiter flags are copied along with the text and
		/// placeholders.
		/// </summary>
		protected override void CopyTo(Query clone)
		{
			base.CopyTo(clone);
			((UriQuery)clone).hasParameters = this.hasParameters;
			((UriQuery)clone).hasParametersSetByPlaceholder = this.hasParametersSetByPlaceholder;
		}
		#endregion
	}
}
