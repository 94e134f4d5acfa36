/*
 * Reads Acumatica query responses as rows of a JSON-backed data reader, either by paging through
 * service calls or over a ready JArray of nested records. Open or OpenAsync call Retrieve once.
 * Retrieve asks ReadNextPage for pages of up to DefaultPageSize records, and ReadNextPage advances
 * the shared @p_skip parameter after each full page. A running total trims the last page to
 * Query.Limit. Column reads pass through GetToken, which walks sub-field paths, unwraps value
 * objects, applies defaults, decodes base64 binaries and turns nested arrays into JSON text by
 * reading them with a child result set.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica
{
  /// <summary>
  /// Represents a result set for Acumatica.
  /// </summary>
  internal class AcumaticaResultSet: JsonResultSetBase
  {
    /// <summary>
    /// AcumaticaService instance.
    /// </summary>
    protected AcumaticaService nativeService;

    /// <summary>
    /// Metadata object.
    /// </summary>
    protected AcumaticaMetadataObject mdObject;

    /// <summary>
    /// Array of metadata fields.
    /// </summary>
    protected AcumaticaMetadataField[] metadataFields;

    /// <summary>
    /// Query object.
    /// </summary>
    protected AcumaticaQuery query;

    /// <summary>
    /// Query parameters.
    /// </summary>
    protected IParameters parameters;

    /// <summary>
    /// Total readable records count is limited by Query.Limit property value.
    /// </summary>
    protected ulong total;

    /// <summary>
    /// Request response does not contain any paging parameters.
    /// </summary>
    protected bool withoutPaging;

    /// <summary>
    /// Read state switcher.
    /// </summary>
    protected bool isOpened;

    /// <summary>
    /// Initializes a new instance of the <see cref="AcumaticaResultSet"/> class.
    /// </summary>
    /// <param name="nativeService">AcumaticaService instance.</param>
    /// <param name="mdObject">Object metadata.</param>
    /// <param name="fields">Fields.</param>
    /// <param name="query">Query.</param>
    /// <param name="parameters">Request parameters.</param>
    internal AcumaticaResultSet(AcumaticaService nativeService, AcumaticaMetadataObject mdObject, FieldInfoCollection fields, AcumaticaQuery query, IParameters parameters): base(fields, 0, null)
    {
      this.nativeService = nativeService;
      this.mdObject = mdObject;
      // Maps each requested column to its metadata field by name, so column index i in GetToken,
      // GetString and the Is*Field helpers indexes this array in the same order as FieldsInfo.
      metadataFields = FieldsInfo.Select(field => (AcumaticaMetadataField)mdObject.GetField(field.Name)).ToArray();
      this.query = query;
      this.parameters = parameters;
      // Marks a request answered in one response without paging: a primary-key filter, or a query
      // that can't take a limit.
      withoutPaging = query.HasPkFilter || !query.SupportLimit;
    }

    /// <summary>
    /// Builds a reader over in-memory records with no service or query. isOpened and hasMoreRecords
    /// are preset so Open never calls Retrieve, which would dereference the null query;
    /// GetArrayValue uses this form for nested arrays.
    /// </summary>
    internal AcumaticaResultSet(AcumaticaService nativeService, AcumaticaMetadataObject mdObject, FieldInfoCollection fields, JArray records)
      : base(fields, records.Count(), null)
    {
      this.nativeService = nativeService;
      this.mdObject = mdObject;
      metadataFields = FieldsInfo.Select(field => (AcumaticaMetadataField)mdObject.GetField(field.Name)).ToArray();
      withoutPaging = true;
      this.records = records;
      count = this.records.Count;
      // Same before-first cursor state that Retrieve sets after loading a page.
      position = -1;
      hasMoreRecords = false;
      isOpened = true;
    }

    /// <summary>
    /// Loads the first page only once; later calls do nothing.
    /// </summary>
    internal void Open()
    {
      if (!isOpened)
      {
        Retrieve();
        isOpened = true;
      }
    }

    internal async Task OpenAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      if (!isOpened)
      {
        await RetrieveAsync(cancellationToken).ConfigureAwait(false);
        isOpened = true;
      }
    }

    /// <summary>
    /// Retrieves the result set.
    /// </summary>
    /// <returns>True if success, else False.</returns>
    protected override bool Retrieve()
    {
      // Repeats while the last response was a full page but gave no records, so an empty page
      // doesn't end reading early; ExtractRecords is virtual and may drop items.
      do
      {
        try
        {
          records = ReadNextPage();
        }
        catch (AcumaticaException ex)
        {
          // With a primary-key filter, the service's not-found error means no matching row, so the
          // set becomes empty instead of throwing; other errors propagate.
          if (query.HasPkFilter && ex.ErrorCode.Contains("NoEntitySatisfiesTheConditionException"))
          {
            count = 0;
            hasMoreRecords = false;
            return false;
          }
          else
            throw;
        }
      }
      while (hasMoreRecords && (records == null || records.Count == 0));

      if (records?.Count > 0)
      {
        // Example: Limit 1200 and total 1000 after two pages. A page of 500 gives 1500, which is
        // not below 1200, so hasMoreRecords turns false, and since 1500 exceeds 1200 only the
        // first 200 records are kept. At exactly 1200, paging stops without trimming.
        if (query.Limit.HasValue)
        {
          ulong limit = (ulong)query.Limit.Value;
          hasMoreRecords &= (ulong)((long)total + records.Count) < limit;
          if ((ulong)((long)total + records.Count) > limit)
            records = new JArray(records.Take((int)(limit - total)));
        }
        // total counts records already handed out, so the limit check on later pages includes
        // earlier ones.
        count = records.Count;
        total += (ulong)records.Count;
        position = -1;
        return true;
      }
      // Reached when the last response gave no records, including a non-array response that
      // ExtractRecords turned into null.
      return false;
    }

    /// <summary>
    /// Reads next page from response.
    /// </summary>
    /// <returns>JSON data.</returns>
    protected JArray ReadNextPage()
    {
      // Sends the query with the current parameters, including the offset advanced by the previous
      // call.
      JToken queryResponse = nativeService.Execute(query, parameters);
      JArray records = ExtractRecords(queryResponse);

      // Exactly DefaultPageSize (500) items means more may follow; a shorter page or a non-array
      // response ends paging. Example: @p_skip 0 and 500 items move @p_skip to 500 for the next
      // call. parameters must hold an @p_skip entry whenever a full page arrives.
      hasMoreRecords = ((queryResponse as JArray)?.Count ?? 0) == AcumaticaConstants.DefaultPageSize;
      if (hasMoreRecords)
        parameters[AcumaticaConstants.OffsetParamName].Value = Convert.ToInt32(parameters[AcumaticaConstants.OffsetParamName].Value) + AcumaticaConstants.DefaultPageSize;
      return records;
    }

    /// <summary>
    /// Returns records array from query respose.
    /// </summary>
    /// <param name="queryResponse">Query response.</param>
    /// <returns>JSON records.</returns>
    protected virtual JArray ExtractRecords(JToken queryResponse)
    {
      var records = queryResponse as JArray;
      // A primary-key request answers with one object rather than an array, so it is wrapped as a
      // one-record array; any other non-array response yields null.
      if (query.HasPkFilter && queryResponse is JObject obj)
        records = new JArray { obj };
      return records;
    }

    /// <summary>
    /// Returns JSON token from query results.
    /// </summary>
    /// <param name="i">Column index.</param>
    /// <returns>JSON token.</returns>
    protected override JToken GetToken(int i)
    {
      // Empty values fall back to the field's DefaultValue as a string JValue. Otherwise nested
      // arrays become JSON text and base64 strings of binary fields become byte arrays, both
      // converted implicitly to JToken.
      AcumaticaMetadataField mdField = metadataFields[i];
      JToken token = GetToken(currentRecord, mdField);

      if (TypeUtils.IsEmpty(token))
      {
        if (!string.IsNullOrEmpty(mdField.DefaultValue))
          return new JValue(mdField.DefaultValue);
      }
      else
      {
        if (mdField.NativeType == (int)AcumaticaNativeType.JsonArray)
          return GetArrayValue(mdField, token);
        if (token.Type == JTokenType.String && mdField.DbType == System.Data.DbType.Binary)
          return Convert.FromBase64String((string)token);
      }
      return token;
    }

    /// <summary>
    /// Returns JValue found using supplied field name.
    /// </summary>
    /// <param name="currentRecord">Current record JSON.</param>
    /// <param name="mdField">Field to search.</param>
    /// <returns>JSON value.</returns>
    private JToken GetToken(JObject currentRecord, AcumaticaMetadataField mdField)
    {
      // Sub-fields are reached by walking ApiPath through nested objects from the record root; a
      // missing or non-object step returns null.
      JObject recPart = currentRecord;
      if (mdField.IsSubField)
      {
        foreach (string recPartName in mdField.ApiPath)
        {
          recPart = recPart[recPartName] as JObject;
          if (recPart == null)
            return null;
        }
      }
      // Plain values and arrays are returned as they are; an object is read through its "value"
      // key, which gives null if that key is absent.
      JToken jToken = recPart[mdField.ApiName];
      if (jToken?.Type == JTokenType.Property)
        jToken = ((JProperty)jToken).Value;
      if (jToken is JValue || jToken is JArray)
        return jToken;
      return jToken?["value"];
    }

    /// <summary>
    /// Returns the value of the specified column as a System.DateTime object.
    /// </summary>
    /// <param name="i">Column index.</param>
    /// <returns>DateTime value.</returns>
    public override DateTime GetDateTime(int i)
    {
      // Subtracting the millisecond part leaves whole seconds, e.g. 10:15:30.750 becomes
      // 10:15:30.000.
      DateTime dateTime = base.GetDateTime(i);
      // NOTE: Acumatica application discards of miliseconds in DateTime results
      return dateTime.AddMilliseconds(- dateTime.Millisecond);
    }

    /// <summary>
    /// Gets the value of the specified field as a String.
    /// </summary>
    /// <param name="i">Column index.</param>
    /// <returns>String value.</returns>
    public override string GetString(int i)
    {
      // Binary columns hold byte arrays from GetToken's base64 decoding, so their string form
      // re-encodes them as base64.
      AcumaticaMetadataField mdField = metadataFields[i];
      if (mdField.DbType == System.Data.DbType.Binary)
      {
        byte[] bytes = (byte[])GetValue(i);
        return Convert.ToBase64String(bytes);
      }

      string value = base.GetString(i);
      // Enum fields pass the raw text to FindEnumValue.
      if (mdField.Enum)
        return FindEnumValue(mdField, value);
      return value;
    }

    /// <summary>
    /// Returns the value of the multi enum column as a string array.
    /// </summary>
    protected override string GetMultiEnumValue(IMetadataColumn mdField, string val)
    {
      // Example: "A,B", where Value "A" has Name "Alpha" and B matches nothing, gives
      // ["Alpha","B"] as JSON array text. Empty input or a field without enum values returns the
      // text unchanged.
      if (string.IsNullOrEmpty(val) || mdField.EnumValues == null || !mdField.EnumValues.Any())
        return val;

      string[] parts = val.Split(',');
      for (int i = 0; i < parts.Length; i++)
      {
        var currEnumValue = mdField.EnumValues.FirstOrDefault(x => x.Value == parts[i]);
        if (currEnumValue != null)
          parts[i] = "\"" + currEnumValue.Name + "\"";
        else
          parts[i] = "\"" + parts[i] + "\"";
      }
      return "[" + string.Join(",", parts) + "]";
    }

    private string GetArrayValue(AcumaticaMetadataField mdField, JToken value)
    {
      // A single non-array token is wrapped so one value and a list are handled alike; without
      // ObjectName the array is returned as compact JSON text.
      JArray array = value is JArray ? (JArray)value : new JArray(value);
      if (string.IsNullOrEmpty(mdField.ObjectName))
        return array.ToString(Formatting.None);

      // The element type is looked up as a complex type first, then as an object in the same
      // metadata.
      IMetadataObject childMdObject;
      if (((AcumaticaMetadata)mdField.Parent.Metadata).ComplexTypeExists(mdField.ObjectName))
        childMdObject = ((AcumaticaMetadata)mdField.Parent.Metadata).GetComplexType(mdField.ObjectName);
      else
        childMdObject = ((AcumaticaMetadata)mdField.Parent.Metadata).GetObject(mdField.ObjectName);

      JArray resValue = new JArray();
      // The child reader applies the same default, binary and nested-array handling to each
      // element; nested arrays and objects come back as JSON text and are parsed back into tokens
      // here.
      using (var childRs = new AcumaticaResultSet(null, (AcumaticaMetadataObject)childMdObject
        , ShimUtils.CreateFieldInfoCollection(childMdObject.Fields), array))
      {
        while (childRs.Read())
        {
          JObject child = new JObject();
          bool isEmpty = true;
          for (int i = 0; i < childRs.FieldCount; i++)
          {
            if (!childRs.IsDBNull(i))
            {
              if (childRs.IsArrayField(i))
                child.Add(childRs.GetName(i), JArray.Parse(childRs.GetString(i)));
              else if (childRs.IsObjectField(i))
                child.Add(childRs.GetName(i), JObject.Parse(childRs.GetString(i)));
              else
                child.Add(childRs.GetName(i), new JValue(childRs.GetValue(i)));
              isEmpty = false;
            }
          }
          // Elements whose columns are all null are left out of the result.
          if (!isEmpty)
            resValue.Add(child);
        }
      }
      return resValue.ToString(Formatting.None);
    }

    /// <summary>
    /// Used on the child reader in GetArrayValue to decide which columns are parsed back as JSON
    /// arrays.
    /// </summary>
    protected bool IsArrayField(int i)
    {
      return metadataFields[i].NativeType == (int)AcumaticaNativeType.JsonArray;
    }

    protected bool IsObjectField(int i)
    {
      return metadataFields[i].NativeType == (int)AcumaticaNativeType.JsonObject;
    }

    /// <summary>
    /// Drops the service and field metadata references before base disposal; column reads that
    /// index metadataFields can't work afterwards.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      nativeService = null;
      metadataFields = null;
      base.Dispose(disposing);
    }

    /// <summary>
    /// Async twin of Retrieve with the same empty-page loop, not-found handling and limit trimming;
    /// changes to one need the same change in the other.
    /// </summary>
    protected override async Task<bool> RetrieveAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      do
      {
        try
        {
          records = await ReadNextPageAsync(cancellationToken).ConfigureAwait(false);
        }
        catch (AcumaticaException ex)
        {
          if (query.HasPkFilter && ex.ErrorCode.Contains("NoEntitySatisfiesTheConditionException"))
          {
            count = 0;
            hasMoreRecords = false;
            return false;
          }
          else
            throw;
        }
      }
      while (hasMoreRecords && (records == null || records.Count == 0));

      if (records?.Count > 0)
      {
        if (query.Limit.HasValue)
        {
          ulong limit = (ulong)query.Limit.Value;
          hasMoreRecords &= (ulong)((long)total + records.Count) < limit;
          if ((ulong)((long)total + records.Count) > limit)
            records = new JArray(records.Take((int)(limit - total)));
        }
        count = records.Count;
        total += (ulong)records.Count;
        position = -1;
        return true;
      }
      return false;
    }

    protected async Task<JArray> ReadNextPageAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      var queryResponse = await nativeService.ExecuteAsync(query, parameters, cancellationToken).ConfigureAwait(false);
      var records = ExtractRecords(queryResponse);

      hasMoreRecords = ((queryResponse as JArray)?.Count ?? 0) == AcumaticaConstants.DefaultPageSize;
      if (hasMoreRecords)
        parameters[AcumaticaConstants.OffsetParamName].Value = Convert.ToInt32(parameters[AcumaticaConstants.OffsetParamName].Value) + AcumaticaConstants.DefaultPageSize;
      return records;
    }
  }
}
