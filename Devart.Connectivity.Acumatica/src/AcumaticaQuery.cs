/*
 * Prepares request content for the Acumatica REST calls. It turns parameter values into JSON text
 * by native type: JSON objects and arrays are parsed and, when the field names a metadata type,
 * rebuilt field by field with API names, recursing into nested objects and arrays. Multi-enum
 * values are parsed and mapped to enum values. The UrisAppend helpers write the same fragment to
 * FullUri and ShortUri. Both are AcumaticaUri instances that hold this query, so their value
 * formatting can read Object and set MustReturnNothing here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica
{
	internal class AcumaticaQuery : JsonQuery
	{
		#region AcumaticaQuery () .ctor (constructors)
		public AcumaticaQuery(string webRequestMethod, AcumaticaMetadataObject mdObject)
		{
			// Both URIs receive this query as their owner, which lets AcumaticaUri.FormatValue
			// read Object and set MustReturnNothing on this instance.
			FullUri = new AcumaticaUri(this);
			ShortUri = new AcumaticaUri(this);
			SupportLimit = true;
			Headers = new Dictionary<string, string>();
			WebRequestMethod = webRequestMethod;
			Object = mdObject;
		}
		#endregion AcumaticaQuery () .ctor (constructors)

		#region ReadOnly Properties

		public AcumaticaUri FullUri { get; private set; }
		public AcumaticaUri ShortUri { get; private set; }

		public bool HasPkFilter { get; set; }
		public bool SupportLimit { get; set; }
		public int? Limit { get; set; }
		public string WebRequestMethod { get; set; }
		public AcumaticaMetadataObject Object { get; set; }
		public bool MustReturnNothing { get; set; }
		public Dictionary<string, string> Headers { get; set; }
		public string ContentType { get; set; }

		#endregion ReadOnly Properties

		#region Query Methods
		public override string DateTimeFormat
		{
			get { return "yyyy-MM-ddTHH:mm:ss.fffZ"; }
		}

		public override string DateFormat
		{
			get { return "yyyy-MM-dd"; }
		}

		public override string TimeFormat
		{
			get { return "HH:mm:ss"; }
		}

		#region Value Format
		/// <summary>
		/// Sends JSON object, JSON array and multi-enum fields to their own formatters. For a
		/// primary key, a base failure whose message mentions Guid conversion becomes an
		/// AcumaticaException with ErrorCode "WrongPkValue". Any other exception is caught and
		/// control falls through to the second base call below.
		/// </summary>
		protected override string FormatValue(object value, DbType type, IMetadataArgument mdArg)
		{
			if (mdArg != null && value != null)
			{
				// Requires every non-null mdArg reaching here to be an AcumaticaMetadataField, or
				// the cast throws InvalidCastException.
				var mdField = (AcumaticaMetadataField)mdArg;

				if (mdArg.NativeType == (int)AcumaticaNativeType.JsonObject)
					return FormatJObjectValue(mdField, value);
				if (mdArg.NativeType == (int)AcumaticaNativeType.JsonArray)
					return FormatJArrayValue(mdField, value);
				if (mdArg.NativeType == (int)AcumaticaNativeType.MultiEnum)
					return FormatMultiEnumValue(mdField, value);
				if (mdField.Primary)
				{
					try
					{
						return base.FormatValue(value, type, mdArg);
					}
					catch (Exception exc)
					{
						if (exc.Message.Contains($"can not be converted into the type 'Guid'"))
							throw new AcumaticaException(exc.Message, exc) {ErrorCode = "WrongPkValue"};
					}
				}
			}
			return base.FormatValue(value, type, mdArg);
		}

		/// <summary>
		/// Null JSON array or object fields are sent as an empty [] or {} instead of null; all
		/// other types yield null.
		/// </summary>
		protected override object FormatNullValue(IMetadataArgument mdField)
		{
			if (mdField != null)
			{
				if (mdField.NativeType == (int)AcumaticaNativeType.JsonArray)
					return new JArray();
				if (mdField.NativeType == (int)AcumaticaNativeType.JsonObject)
					return new JObject();
			}
			return null;
		}

		protected override string FormatArrayPlaceholder(ArrayPlaceholder arrayPlaceholder, object value)
		{
			// The cast requires the placeholder's metadata argument to be an
			// AcumaticaMetadataField.
			var mdArg = (AcumaticaMetadataField)arrayPlaceholder.MetadataArgument;
			return FormatJArrayValue(mdArg, value);
		}

		/// <summary>
		/// Returns "{}" for DBNull, null, an empty string or an empty JValue, and otherwise parses
		/// the ToString text. Without ObjectName the parsed object is passed through compact. With
		/// ObjectName, only keys that match a field Name of the described type are kept, and each
		/// is written under DmlAPIName, or ApiName if that is empty.
		/// </summary>
		private string FormatJObjectValue(AcumaticaMetadataField mdField, object value)
		{
			if (value is DBNull || value == null || (value as string) == string.Empty || value is JValue && TypeUtils.IsEmpty((JValue)value))
				return "{}";
			if (!(value is JObject))
			{
				try
				{
					value = JObject.Parse(value.ToString());
				}
				catch (JsonReaderException)
				{
					throw new AcumaticaException(
						$@"The value for property '{mdField.Name}' of table '{mdField.ParentName}' is not valid. The value must have a valid JSON object format.");
				}
			}
			if (string.IsNullOrEmpty(mdField.ObjectName))
				return ((JObject)value).ToString(Formatting.None);

			IMetadataObject mdObject;
			// A complex type is looked up first, so it is used in place of an object with the same
			// name.
			if (mdField.Parent.Metadata.ComplexTypeExists(mdField.ObjectName))
				mdObject = mdField.Parent.Metadata.GetComplexType(mdField.ObjectName);
			else
				mdObject = mdField.Parent.Metadata.GetObject(mdField.ObjectName);

			var fieldsValues = new List<KeyValuePair<AcumaticaMetadataField, object>>();
			foreach (AcumaticaMetadataField field in mdObject.Fields)
			{
				// Missing or null keys are skipped, so the output has no property for them at all.
				if (!JHelper.IsNull(((JObject)value)[field.Name]))
				{
					object fieldValue = null;
					switch (field.NativeType)
					{
						case (int)AcumaticaNativeType.JsonArray:
							fieldValue = TypeUtils.IsEmpty(((JObject)value)[field.Name])
								? new JArray() : JArray.Parse(FormatJArrayValue(field, ((JObject)value)[field.Name]));
							break;
						case (int)AcumaticaNativeType.JsonObject:
							fieldValue = TypeUtils.IsEmpty(((JObject)value)[field.Name])
								? new JObject() : JObject.Parse(FormatJObjectValue(field, ((JObject)value)[field.Name]));
							break;
						default:
							// Scalar fields are converted to the field's DbType, and the value
							// must be a JValue for this cast to succeed.
							fieldValue = ConvertValue(((JValue)((JObject)value)[field.Name]).Value, field.DbType, field);
							break;
					}
					fieldsValues.Add(new KeyValuePair<AcumaticaMetadataField, object>(field, fieldValue));
				}
			}
			var result = new JObject();
			if (fieldsValues.Count > 0)
			{
				// Plain fields go directly on the result, and subfields are nested by their
				// ApiPath. JObject.Add throws on a duplicate name, so a nested group key must not
				// match a plain field's API name.
				foreach (var group in fieldsValues.GroupBy(x => x.Key.IsSubField))
				{
					if (!group.Key)
					{
						foreach (KeyValuePair<AcumaticaMetadataField, object> keyValue in group)
						{
							var fieldApiName = !string.IsNullOrEmpty(keyValue.Key.DmlAPIName) ? keyValue.Key.DmlAPIName : keyValue.Key.ApiName;
							result.Add(fieldApiName, keyValue.Value is JArray || keyValue.Value is JObject ? (JToken)keyValue.Value : new JValue(keyValue.Value));
						}
					}
					else
						AddNestedFields(result, group, 0);
				}
			}
			return result.ToString(Formatting.None);
		}

		/// <summary>
		/// Works like FormatJObjectValue, with two differences. Every array item must be a JObject,
		/// or an AcumaticaException is thrown. Scalars are wrapped as {"value": x}, while the
		/// object formatter writes them bare. Items that yield no known fields are left out of the
		/// result.
		/// </summary>
		private string FormatJArrayValue(AcumaticaMetadataField mdField, object value)
		{
			if (value is DBNull || value == null || (value as string) == string.Empty || value is JValue && TypeUtils.IsEmpty((JValue)value))
				return "[]";
			if (!(value is JArray))
			{
				try
				{
					value = JArray.Parse(value.ToString());
				}
				catch (JsonReaderException)
				{
					throw new AcumaticaException(
						$"The value for column '{mdField.Name}' of table '{mdField.ParentName}' is not valid. The value must have a valid JSON array format.");
				}
			}
			if (string.IsNullOrEmpty(mdField.ObjectName))
				return ((JArray)value).ToString(Formatting.None);

			var result = new JArray();

			IMetadataObject mdObject;
			if (mdField.Parent.Metadata.ComplexTypeExists(mdField.ObjectName))
				mdObject = mdField.Parent.Metadata.GetComplexType(mdField.ObjectName);
			else
				mdObject = mdField.Parent.Metadata.GetObject(mdField.ObjectName);

			foreach (JToken item in (JArray)value)
			{
				var jObject = item as JObject;
				if (jObject == null)
					throw new AcumaticaException(
						$"The value for property '{mdField.Name}' of table '{mdField.Parent.Name}' is not valid. The value must have a valid JSON array format.");

				var fieldsValues = new List<KeyValuePair<AcumaticaMetadataField, object>>();
				foreach (AcumaticaMetadataField field in mdObject.Fields)
				{
					if (!JHelper.IsNull(jObject[field.Name]))
					{
						object fieldValue = null;
						switch (field.NativeType)
						{
							case (int)AcumaticaNativeType.JsonArray:
								fieldValue = TypeUtils.IsEmpty(jObject[field.Name])
									? new JArray() : JArray.Parse(FormatJArrayValue(field, jObject[field.Name]));
								break;
							case (int)AcumaticaNativeType.JsonObject:
								fieldValue = TypeUtils.IsEmpty(jObject[field.Name])
									? new JObject() : JObject.Parse(FormatJObjectValue(field, jObject[field.Name]));
								break;
							default:
								fieldValue = ConvertValue(((JValue)jObject[field.Name]).Value, field.DbType, field);
								break;
						}
						fieldsValues.Add(new KeyValuePair<AcumaticaMetadataField, object>(field, fieldValue));
					}
				}
				if (fieldsValues.Count > 0)
				{
					var jItem = new JObject();
					// The item is added before it is filled, and later additions to jItem still
					// appear in the array.
					result.Add(jItem);
					foreach (var group in fieldsValues.GroupBy(x => x.Key.IsSubField))
					{
						if (!group.Key)
						{
							foreach (KeyValuePair<AcumaticaMetadataField, object> keyValue in group)
							{
								var fieldApiName = !string.IsNullOrEmpty(keyValue.Key.DmlAPIName)
									? keyValue.Key.DmlAPIName
									: keyValue.Key.ApiName;
								jItem.Add(fieldApiName, keyValue.Value is JArray || keyValue.Value is JObject ? (JToken) keyValue.Value :
									new JObject {{"value", new JValue(keyValue.Value)}});
							}
						}
						else
							AddNestedFields(jItem, group, 0);
					}
				}
			}
			return result.ToString(Formatting.None);
		}

		/// <summary>
		/// Builds nested objects from ApiPath, one segment per recursion level. Example: fields
		/// with ApiPath ["Address"] and ["Address","Geo"] both fall into group "Address" at level
		/// 0. The first is written into {"Address":{}}, and the second recurses at level 1 into
		/// "Geo", giving {"Address":{…,"Geo":{…}}}.
		/// </summary>
		private void AddNestedFields(JObject parentObject, IEnumerable<KeyValuePair<AcumaticaMetadataField, object>> fieldsValues, int level)
		{
			foreach (var group in fieldsValues.GroupBy(x => x.Key.ApiPath[level]))
			{
				var groupObject = new JObject();
				parentObject.Add(group.Key, groupObject);
				// A field belongs at this level when its path ends here, and fields with longer
				// paths are passed deeper.
				var groupFields = group.Where(x => x.Key.ApiPath.Length == level + 1);
				var groupSubFields = group.Where(x => x.Key.ApiPath.Length > level + 1);
				foreach (KeyValuePair<AcumaticaMetadataField, object> keyValue in groupFields)
				{
					var fieldApiName = !string.IsNullOrEmpty(keyValue.Key.DmlAPIName) ? keyValue.Key.DmlAPIName : keyValue.Key.ApiName;
					groupObject.Add(fieldApiName, keyValue.Value is JArray || keyValue.Value is JObject ? (JToken)keyValue.Value : new JValue(keyValue.Value));
				}
				// Recursion stops once no field has a path longer than the current level.
				if (groupSubFields.Count() > 0)
					AddNestedFields(groupObject, groupSubFields, level + 1);
			}
		}

		/// <summary>
		/// Wraps the mapped values in one quoted, comma-joined string, or returns null when nothing
		/// was parsed. The value is known non-null from the check in FormatValue. Example: [Red,
		/// "Blue"] with an enum entry Name "Blue", Value "B" gives "Red,B" in quotes.
		/// </summary>
		private string FormatMultiEnumValue(AcumaticaMetadataField mdField, object value)
		{
			var values = GetMultiEnumValues(mdField, value.ToString());
			if (values == null || values.Count() == 0)
				return null;

			return "\"" + string.Join(",", values) + "\"";
		}

		/// <summary>
		/// Returns null for null or empty input. Without enum metadata the whole string is a single
		/// value, unparsed.
		/// </summary>
		protected IEnumerable<string> GetMultiEnumValues(IMetadataArgument mdArg, string value)
		{
			if (string.IsNullOrEmpty(value))
				return null;

			if (mdArg.EnumValues == null || mdArg.EnumValues.Length == 0)
				return new List<string> { value };
			// TrimStart and TrimEnd remove every leading '[' and every trailing ']', not just one
			// pair.
			var str = value.TrimStart('[').TrimEnd(']');

			var values = new List<string>();
			var valuesStrings = new List<string>();
			var buffer = string.Empty;
			var isString = false;
			// Splits on commas outside double quotes, drops the quote characters, and drops
			// whitespace outside quotes. Example: ` "a b", c` gives the tokens "a b" and "c".
			foreach (var c in str)
			{
				if (c == ',' && !isString)
				{
					valuesStrings.Add(buffer);
					buffer = string.Empty;
				}
				else if (c == '"' && !isString)
					isString = true;
				else if (c == '"' && isString)
					isString = false;
				else if ((!isString && (c == ' ' || c == '\r' || c == '\n' || c == '\t')))
					continue;
				else
					buffer += c;
			}
			// Only a non-empty last token is kept. Empty tokens between commas, as in "a,,b", are
			// kept as empty strings.
			if (!string.IsNullOrEmpty(buffer))
				valuesStrings.Add(buffer);

			foreach (var v in valuesStrings)
			{
				var valueStr = v.Trim();
				// Matches each token against the entry's Name or Value, ignoring case. A match is
				// replaced by the Value, or the Name if Value is null, and an unmatched token is
				// kept as written.
				var valueEnum = mdArg.EnumValues.FirstOrDefault(ev => string.Equals(ev.Name, valueStr, StringComparison.InvariantCultureIgnoreCase) || string.Equals(ev.Value, valueStr, StringComparison.InvariantCultureIgnoreCase));
				if (valueEnum != null)
					valueStr = valueEnum.Value ?? valueEnum.Name;
				values.Add(valueStr);
			}

			return values;
		}
		#endregion Value Format

		#region Uris Append
		/// <summary>
		/// Each append helper writes the same fragment to both URIs, which keeps them in step.
		/// </summary>
		public void UrisAppend(string str)
		{
			FullUri.Append(str);
			ShortUri.Append(str);
		}

		/// <summary>
		/// With the default DbType.String, AcumaticaUri quotes a non-key value as a string literal.
		/// </summary>
		public void UrisAppendValue(object value, DbType dbType = DbType.String, IMetadataArgument mdArg = null)
		{
			FullUri.AppendValue(value, dbType, mdArg);
			ShortUri.AppendValue(value, dbType, mdArg);
		}

		public void UrisAppendPlaceholder(int ordinal, IMetadataArgument mdArg = null, object defValue = null)
		{
			FullUri.AppendPlaceholder(ordinal, mdArg, defValue);
			ShortUri.AppendPlaceholder(ordinal, mdArg, defValue);
		}

		public void UrisAppendUriParameterDelimiter()
		{
			FullUri.AppendUriParameterDelimiter();
			ShortUri.AppendUriParameterDelimiter();
		}
		#endregion Uris Append
		#endregion
	}
}
