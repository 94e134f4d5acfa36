/*
 * Reads JSON text or BSON as a forward-only stream of tokens laid against an ObjectReaderSchema,
 * so each value is reported as a schema field with that field's type. The constructors open a
 * Newtonsoft reader, pre-read the root token and build a root ReaderFrame. ReadAsync then advances
 * the JSON reader and the frame together: Move walks the schema's fields by index, and
 * EnterContext and PopContext push and pop frames for nested objects and arrays. Schema fields
 * whose property is absent come back as Null in a skip state that consumes no JSON until the
 * schema reaches the pending property. Token, Type and the Get methods read the current position,
 * and string or LOB fields holding a JSON object or array receive that subtree as compact text.
 */
using Devart.Obreza.ConnectionProviders.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.Json
{
  /// <summary>
  /// Callers call Read or ReadAsync, then query Token, Type, GetName and a Get method for the
  /// current position.
  /// </summary>
  public class RichJsonStreamReader : IObjectReader, IDisposable
  {
    private JsonReader jsonReader;
    /// <summary>
    /// Set when the constructor pre-reads the root token, so the first ReadAsync returns true
    /// without reading again.
    /// </summary>
    private bool readStart;
    /// <summary>
    /// Frame nesting level: 1 after the first read, plus one per EnterContext and minus one per
    /// PopContext; compared with the JSON reader's Depth while skipping.
    /// </summary>
    private int depth;
    /// <summary>
    /// Frame for the container being read; its parents wait on jsonContextStack.
    /// </summary>
    private RichJsonStreamReader.ReaderFrame context;
    private Stack<RichJsonStreamReader.ReaderFrame> jsonContextStack = new Stack<RichJsonStreamReader.ReaderFrame>();
    /// <summary>
    /// Name of the last JSON property read; it stays pending while schema fields are skipped.
    /// </summary>
    private string fieldName;
    /// <summary>
    /// True while the reader reports schema fields that have no matching property; Token then
    /// returns the frame's token and val returns null.
    /// </summary>
    private bool isFieldSkipped;
    /// <summary>
    /// Compact JSON text of an object or array read into a string or LOB field; cleared on each
    /// real read.
    /// </summary>
    private string valueObject;
    /// <summary>
    /// Offset of the next GetText chunk; -1 once the value is exhausted.
    /// </summary>
    private long binaryPosition;
    private ObjectReaderType rootType;
    private ObjectReaderSchema schema;
    private ObjectReaderProperties properties;

    public RichJsonStreamReader(string str, ObjectReaderSchema schema)
    {
      // Text source: the string is encoded as UTF-8 into a memory stream, and a null string gives
      // an empty stream.
      this.jsonReader = (JsonReader) new JsonTextReader((TextReader) new StreamReader(this.CreateDataStream(str)));
      // DetectRootType reads the first token here, so RootType is known before the first Read and
      // the root frame can match it.
      this.SetRootType(this.DetectRootType());
      this.SetSchema(schema);
      // A root that is neither an array nor an object still gets an object frame.
      this.context = new RichJsonStreamReader.ReaderFrame()
      {
        CurrentField = (ObjectReaderField) null,
        ActiveSchema = this.Schema,
        CurrentToken = this.RootType == ObjectReaderType.Array ? ObjectReaderToken.Array : ObjectReaderToken.Object,
        ContainerType = this.RootType == ObjectReaderType.Array ? ObjectReaderFieldType.Array : ObjectReaderFieldType.Object
      };
    }

    public RichJsonStreamReader(Stream stream, ObjectReaderSchema schema)
    {
      // BSON source: the root is read as an array, and BSON dates come back with Local kind.
      this.jsonReader = (JsonReader) new BsonReader(stream, true, DateTimeKind.Local);
      this.SetRootType(this.DetectRootType());
      this.SetSchema(schema);
      this.context = new RichJsonStreamReader.ReaderFrame()
      {
        CurrentField = (ObjectReaderField) null,
        ActiveSchema = this.Schema,
        CurrentToken = this.RootType == ObjectReaderType.Array ? ObjectReaderToken.Array : ObjectReaderToken.Object,
        ContainerType = this.RootType == ObjectReaderType.Array ? ObjectReaderFieldType.Array : ObjectReaderFieldType.Object
      };
    }

    private ObjectReaderType DetectRootType()
    {
      // Reads only when nothing has been read yet; readStart makes the next ReadAsync report this
      // token instead of reading past it.
      if (this.jsonReader.TokenType == JsonToken.None)
      {
        this.readStart = true;
        this.jsonReader.Read();
      }
      switch (this.jsonReader.TokenType)
      {
        case JsonToken.StartArray:
          return ObjectReaderType.Array;
        case JsonToken.StartObject:
          return ObjectReaderType.Object;
        default:
          return ObjectReaderType.None;
      }
    }

    public ObjectReaderType RootType => this.rootType;

    private void SetRootType(ObjectReaderType value) => this.rootType = value;

    public ObjectReaderSchema Schema => this.schema;

    private void SetSchema(ObjectReaderSchema value) => this.schema = value;

    public ObjectReaderProperties Properties
    {
      get => this.properties;
      set => this.properties = value;
    }

    protected Stream CreateDataStream(string data)
    {
      MemoryStream memoryStream = new MemoryStream();
      if (data != null)
      {
        // The position is reset after writing so the JSON reader starts at the first byte.
        byte[] bytes = Encoding.UTF8.GetBytes(data);
        ((Stream) memoryStream).Write(bytes, 0, bytes.Length);
        ((Stream) memoryStream).Position = 0L;
      }
      return (Stream) memoryStream;
    }

    public void Close()
    {
      // Close can be called again; afterwards Token and Type report None.
      if (this.jsonReader == null)
        return;
      this.jsonReader.Close();
      this.jsonReader = (JsonReader) null;
    }

    /// <summary>
    /// Blocks on the async path, so failures surface wrapped in an AggregateException.
    /// </summary>
    public bool Read() => this.ReadAsync().Result;

    public async Task<bool> ReadAsync(CancellationToken cancellationToken = default (CancellationToken))
    {
      // The first call only consumes the root token pre-read by DetectRootType, which brings depth
      // to 1.
      if (this.readStart)
      {
        this.readStart = false;
        ++this.depth;
        return true;
      }
      // Skip state: the JSON reader stays on the pending property's value while the schema
      // advances one field per call, and each field that doesn't match is reported as Null.
      if (this.isFieldSkipped)
      {
        // Move returns false only when the last field of the root schema is passed with no frame
        // to pop.
        if (this.Move(this.fieldName))
        {
          // Once frame depth lines up with the JSON depth, skipping ends when a nested array frame
          // with a schema has closed, or when the frame's end token matches the JSON end token.
          if (this.depth == this.jsonReader.Depth)
          {
            if (this.depth > 1 && this.context.CurrentToken == ObjectReaderToken.EndArray && this.context.ActiveSchema?.Fields?.Count > 0)
              this.isFieldSkipped = false;
            else if (this.context.CurrentToken == ObjectReaderToken.EndArray && this.jsonReader.TokenType == JsonToken.EndArray || this.context.CurrentToken == ObjectReaderToken.EndObject && this.jsonReader.TokenType == JsonToken.EndObject)
              this.isFieldSkipped = false;
          }
          // When the pending property finally matches a string or LOB field whose value is a
          // container, the whole subtree is loaded and kept as compact text, e.g. {"a":1} for an
          // object.
          if (!this.isFieldSkipped && this.context.CurrentField != null && (this.context.CurrentField.Type == ObjectReaderFieldType.String || this.context.CurrentField.Type == ObjectReaderFieldType.LobReader) && (this.jsonReader.TokenType == JsonToken.StartArray || this.jsonReader.TokenType == JsonToken.StartObject))
          {
            if (this.jsonReader.TokenType == JsonToken.StartArray)
              this.valueObject = ((JToken) await JArray.LoadAsync(this.jsonReader, cancellationToken).ConfigureAwait(false)).ToString(Formatting.None);
            if (this.jsonReader.TokenType == JsonToken.StartObject)
              this.valueObject = ((JToken) await JObject.LoadAsync(this.jsonReader, cancellationToken).ConfigureAwait(false)).ToString(Formatting.None);
          }
        }
        else
        {
          // The schema is exhausted at the root, so the root end token is reported with no current
          // field.
          this.context = new RichJsonStreamReader.ReaderFrame()
          {
            CurrentField = (ObjectReaderField) null,
            ActiveSchema = this.Schema,
            CurrentToken = this.RootType == ObjectReaderType.Array ? ObjectReaderToken.EndArray : ObjectReaderToken.EndObject,
            ContainerType = this.RootType == ObjectReaderType.Array ? ObjectReaderFieldType.Array : ObjectReaderFieldType.Object
          };
          return true;
        }
      }
      else
      {
        // A real read starts a new value, so the serialized subtree and the GetText offset are
        // reset.
        this.valueObject = (string) null;
        this.binaryPosition = 0L;
        if (!await this.jsonReader.ReadAsync(cancellationToken))
          return false;
        switch (this.jsonReader.TokenType)
        {
          case JsonToken.StartObject:
            // Each element object of an array with an element schema gets its own frame; other
            // objects are entered from Move when their property matches.
            if (this.context.ContainerType == ObjectReaderFieldType.Array && this.context.ActiveSchema?.Fields?.Count > 0)
            {
              this.fieldName = (string) null;
              this.EnterContext(ObjectReaderFieldType.Object);
            }
            break;
          case JsonToken.EndArray:
            this.fieldName = (string) null;
            // End of an array with an element schema: its frame is left, and the parent then
            // reports EndArray.
            if (this.context.ContainerType == ObjectReaderFieldType.Array && this.context.ActiveSchema?.Fields?.Count > 0)
            {
              this.isFieldSkipped = false;
              this.PopContext();
              break;
            }
            // Otherwise the array belonged to a field, so the frame advances to the next schema
            // field.
            this.Move((string) null);
            break;
          case JsonToken.EndObject:
            // Saved before Move, which may pop the frame and replace context.
            ObjectReaderToken token = this.context.CurrentToken;
            this.Move((string) null);
            // When not already skipping, skip state follows whether a property name is pending,
            // except when Move leaves the frame on EndArray and the frame was on EndObject before
            // it.
            if (!this.isFieldSkipped && (this.context.CurrentToken != ObjectReaderToken.EndArray || token != ObjectReaderToken.EndObject))
              this.isFieldSkipped = string.IsNullOrEmpty(this.fieldName);
            this.fieldName = (string) null;
            break;
          case JsonToken.PropertyName:
            // Properties are matched to schema fields by position, not looked up by name: Move
            // advances to the next field, and the property name must equal that field's name.
            this.fieldName = (string) this.jsonReader.Value;
            // Steps onto the property's value so its token is known before the schema advances; a
            // stream that ends right after a name returns false.
            if (await this.jsonReader.ReadAsync(cancellationToken))
            {
              // A property past the last schema field is not in the schema: its value is skipped.
              if (this.context.CurrentField != null && this.context.CurrentToken != ObjectReaderToken.Object && this.context.CurrentField.Index + 1 >= this.context.ActiveSchema.Fields.Count)
              {
                await this.jsonReader.SkipAsync(cancellationToken).ConfigureAwait(false);
                // Recurses to produce the next token, so the caller never sees the dropped
                // property.
                return await this.ReadAsync(cancellationToken).ConfigureAwait(false);
              }
              this.Move(this.fieldName);
              // For example, schema fields a, b, c with JSON {"c":1} report a as Null on this
              // call, b as Null on the next, and c with its value on the third.
              this.isFieldSkipped = this.context.CurrentField?.Name != this.fieldName;
              if (!this.isFieldSkipped && this.context.CurrentField != null && (this.context.CurrentField.Type == ObjectReaderFieldType.String || this.context.CurrentField.Type == ObjectReaderFieldType.LobReader) && (this.jsonReader.TokenType == JsonToken.StartArray || this.jsonReader.TokenType == JsonToken.StartObject))
              {
                if (this.jsonReader.TokenType == JsonToken.StartArray)
                  this.valueObject = ((JToken) await JArray.LoadAsync(this.jsonReader, cancellationToken).ConfigureAwait(false)).ToString(Formatting.None);
                if (this.jsonReader.TokenType == JsonToken.StartObject)
                  this.valueObject = ((JToken) await JObject.LoadAsync(this.jsonReader, cancellationToken).ConfigureAwait(false)).ToString(Formatting.None);
              }
              break;
            }
            return false;
        }
      }
      return true;
    }

    public int Depth => this.depth;

    public ObjectReaderToken Token
    {
      get
      {
        // Nothing is reported before the first read or after Close.
        if (this.jsonReader == null || this.readStart)
          return ObjectReaderToken.None;
        // While skipping, the frame's token is reported: Null for an absent field, or an end
        // token.
        if (this.isFieldSkipped)
          return this.context.CurrentToken;
        // A loaded subtree is reported as one value even though the JSON reader has moved past its
        // start token.
        if (!string.IsNullOrEmpty(this.valueObject) && !this.isFieldSkipped)
          return ObjectReaderToken.Value;
        switch (this.jsonReader.TokenType)
        {
          case JsonToken.None:
            return ObjectReaderToken.None;
          case JsonToken.StartObject:
            return ObjectReaderToken.Object;
          case JsonToken.StartArray:
            return ObjectReaderToken.Array;
          case JsonToken.EndObject:
            return ObjectReaderToken.EndObject;
          case JsonToken.EndArray:
            return ObjectReaderToken.EndArray;
          case JsonToken.Null:
            return ObjectReaderToken.Null;
          case JsonToken.Bytes:
          case JsonToken.Date:
          case JsonToken.Boolean:
          case JsonToken.String:
          case JsonToken.Undefined:
          case JsonToken.Float:
          case JsonToken.Integer:
            return ObjectReaderToken.Value;
          default:
            throw new NotSupportedException(this.jsonReader.TokenType.ToString());
        }
      }
    }

    public ObjectReaderFieldType Type
    {
      get
      {
        if (this.jsonReader == null || this.readStart)
          return ObjectReaderFieldType.None;
        // The schema's declared type wins; the JSON token's type is used only when there is no
        // field or the field's type is None.
        ObjectReaderField field = this.GetField();
        if (field != null && field.Type != ObjectReaderFieldType.None)
          return field.Type;
        switch (this.jsonReader.TokenType)
        {
          case JsonToken.None:
          case JsonToken.Undefined:
            return ObjectReaderFieldType.None;
          case JsonToken.StartObject:
            return ObjectReaderFieldType.Object;
          case JsonToken.StartArray:
            return ObjectReaderFieldType.Array;
          case JsonToken.EndObject:
            return ObjectReaderFieldType.None;
          case JsonToken.EndArray:
            return ObjectReaderFieldType.None;
          case JsonToken.Null:
            return ObjectReaderFieldType.None;
          case JsonToken.Boolean:
            return ObjectReaderFieldType.Bool;
          case JsonToken.Bytes:
            return ObjectReaderFieldType.Binary;
          case JsonToken.String:
            return ObjectReaderFieldType.String;
          case JsonToken.Float:
            return ObjectReaderFieldType.Double;
          case JsonToken.Integer:
            return ObjectReaderFieldType.Int64;
          case JsonToken.Date:
            return ObjectReaderFieldType.DateTime;
          default:
            throw new NotSupportedException(this.jsonReader.TokenType.ToString());
        }
      }
    }

    public string GetName() => this.context?.CurrentField?.Name;

    public ObjectReaderField GetField() => this.context?.CurrentField;

    private object val
    {
      get
      {
        // Absent fields read as null, and a loaded subtree takes precedence over the raw token
        // value.
        if (this.isFieldSkipped)
          return (object) null;
        return !string.IsNullOrEmpty(this.valueObject) ? (object) this.valueObject : this.jsonReader.Value;
      }
    }

    public string GetString() => this.val?.ToString();

    public bool GetBoolean()
    {
      // The text fallback accepts true or false in any case, or an integer where only positive
      // numbers are true, e.g. "2" gives true and "-1" false; anything else, including null,
      // throws FormatException.
      if (this.jsonReader.TokenType == JsonToken.Boolean)
        return (bool) this.val;
      string input = this.val?.ToString();
      bool result;
      if (bool.TryParse(input, out result))
        return result;
      int num;
      if (int.TryParse(input, out num))
        return num > 0;
      throw new FormatException(input);
    }

    public DateTime GetDateTime()
    {
      if (this.jsonReader.TokenType == JsonToken.Date)
        return (DateTime) this.val;
      DateTime result;
      // A parse failure is ignored and returns default(DateTime); text without an offset is taken
      // as UTC, and the result is converted to UTC.
      DateTime.TryParse(this.val?.ToString(), (IFormatProvider) CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result);
      return result;
    }

    public byte GetByte() => Convert.ToByte(this.val);

    /// <summary>
    /// String tokens are decoded as Base64 text; other tokens, such as BSON binary, are cast
    /// directly.
    /// </summary>
    public byte[] GetBytes() => this.jsonReader.TokenType == JsonToken.String ? Convert.FromBase64String(this.val?.ToString()) : (byte[]) this.val;

    public decimal GetDecimal() => this.ToDecimal(this.val);

    public double GetDouble() => Convert.ToDouble(this.val);

    public float GetFloat() => Convert.ToSingle(this.val);

    /// <summary>
    /// A null value throws, since the Guid constructor rejects null.
    /// </summary>
    public Guid GetGuid() => new Guid(this.val?.ToString());

    public short GetInt16() => Convert.ToInt16(this.val);

    public int GetInt32() => Convert.ToInt32(this.val);

    public long GetInt64() => Convert.ToInt64(this.val);

    public Task<int> GetBlobAsync(byte[] buffer, int offset, int length) => throw new NotSupportedException();

    public int GetBlob(byte[] buffer, int offset, int length) => throw new NotSupportedException();

    /// <summary>
    /// Runs synchronously and wraps the result in a completed task.
    /// </summary>
    public Task<string> GetTextAsync(int length) => Task.FromResult<string>(this.GetText(length));

    public string GetText(int length)
    {
      // An earlier short chunk set the offset to -1.
      if (this.binaryPosition < 0L)
        return (string) null;
      // Convert.ToString turns a null value into an empty string, which yields null below.
      string s = Convert.ToString(this.val);
      int num1 = s.Length - (int) this.binaryPosition;
      // The chunk size is the smaller of the request and what remains, e.g. a 10-character value
      // read with length 4 gives chunks of 4, 4 and 2, then null.
      int num2 = num1 > length ? length : num1;
      if (num2 > 0)
      {
        s = s.Substring(checked ((int) this.binaryPosition), num2);
        this.binaryPosition += (long) num2;
      }
      else
        s = (string) null;
      // A short chunk sets the position to -1, which marks the end of the value; a later call
      // returns null.
      if (num2 < length)
        this.binaryPosition = -1L;
      return s;
    }

    public DateTimeOffset GetDateTimeOffset()
    {
      // The offset follows the DateTime's Kind: zero for UTC and the local offset otherwise; text
      // that fails to parse gives default(DateTimeOffset).
      if (this.jsonReader.TokenType == JsonToken.Date)
        return new DateTimeOffset((DateTime) this.val);
      DateTimeOffset result;
      DateTimeOffset.TryParse(this.val?.ToString(), (IFormatProvider) CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out result);
      return result;
    }

    public TimeSpan GetTimeSpan()
    {
      // A date token yields only its time of day.
      if (this.jsonReader.TokenType == JsonToken.Date)
      {
        DateTime dateTime = (DateTime) this.val;
        TimeSpan timeOfDay = dateTime.TimeOfDay;
        return new TimeSpan(timeOfDay.Ticks);
      }

      TimeSpan result;
      // Text that fails to parse gives TimeSpan.Zero.
      TimeSpan.TryParse(this.val?.ToString(), (IFormatProvider) CultureInfo.InvariantCulture, out result);
      return result;
    }

    private decimal ToDecimal(object value)
    {
      // Binary floating values are converted directly, decimals pass through, and other
      // non-strings go through Convert with invariant culture.
      if (value is float num1)
        return Convert.ToDecimal(num1);
      if (value is double num2)
        return Convert.ToDecimal(num2);
      if (value is Decimal num3)
        return num3;
      if (!(value is string text))
        return Convert.ToDecimal(value, (IFormatProvider) CultureInfo.InvariantCulture);
      // Strings containing the text looked up from StringTable are parsed with NumberStyles.Any,
      // which also admits exponents and thousands separators; other strings use Convert, which
      // applies the narrower Number style.
      return text.IndexOf(StringTable.br(1589824283), StringComparison.InvariantCultureIgnoreCase) != -1 ? Decimal.Parse(text, NumberStyles.Any, (IFormatProvider) CultureInfo.InvariantCulture) : Convert.ToDecimal(value, (IFormatProvider) CultureInfo.InvariantCulture);
    }

    public void Dispose() => this.Close();

    private void EnterContext(ObjectReaderFieldType type)
    {
      // Depth grows before the frame is pushed, and PopContext undoes both.
      ++this.depth;
      switch (type)
      {
        case ObjectReaderFieldType.Array:
          // An array field must carry an element schema.
          if (this.context.CurrentField.Nested == null)
            throw new InvalidOperationException(StringTable.br(1589824373));
          this.jsonContextStack.Push(this.context);
          // The array frame keeps the field and reads its elements against the nested schema.
          this.context = new RichJsonStreamReader.ReaderFrame()
          {
            CurrentField = this.context.CurrentField,
            ActiveSchema = this.context.CurrentField.Nested,
            CurrentToken = ObjectReaderToken.Array,
            ContainerType = ObjectReaderFieldType.Array
          };
          break;
        case ObjectReaderFieldType.Object:
          this.jsonContextStack.Push(this.context);
          // An element object inside an array frame takes the field's nested schema, which is the
          // array frame's schema; under the root array there is no field, so the root schema is
          // reused.
          this.context = new RichJsonStreamReader.ReaderFrame()
          {
            CurrentField = this.context.CurrentField,
            ActiveSchema = this.context.CurrentField != null ? this.context.CurrentField.Nested : this.context.ActiveSchema,
            CurrentToken = ObjectReaderToken.Object,
            ContainerType = ObjectReaderFieldType.Object
          };
          break;
        default:
          throw new NotSupportedException(type.ToString());
      }
    }

    private bool PopContext()
    {
      // At the root there is no parent, and false tells Move the schema is finished.
      if (this.jsonContextStack.Count <= 0)
        return false;
      this.context = this.jsonContextStack.Pop();
      // The parent resumes on the end token of the container that was left.
      this.context.CurrentToken = this.context.ContainerType == ObjectReaderFieldType.Array ? ObjectReaderToken.EndArray : ObjectReaderToken.EndObject;
      --this.depth;
      return true;
    }

    private bool Move(string value)
    {
      // A frame with no field yet, or one freshly opened with token Object, starts at the first
      // schema field; First throws if the schema has no fields.
      if (this.context.CurrentField == null || this.context.CurrentToken == ObjectReaderToken.Object)
      {
        this.context.CurrentField = ((IEnumerable<ObjectReaderField>) this.context.ActiveSchema.Fields).First<ObjectReaderField>();
        this.context.CurrentToken = ObjectReaderToken.Null;
        this.context.ContainerType = ObjectReaderFieldType.None;
      }
      else
      {
        // Otherwise the frame advances by index to the next field.
        int num = this.context.CurrentField.Index + 1;
        if (num < this.context.ActiveSchema.Fields.Count)
        {
          this.context.CurrentField = this.context.ActiveSchema.Fields[num];
          // A null or empty name comes from an end token, so the new field starts skipped.
          if (string.IsNullOrEmpty(value))
            this.isFieldSkipped = true;
        }
        else
        {
          // Past the last field the container is done, and its frame is left.
          this.isFieldSkipped = false;
          return this.PopContext();
        }
      }
      if (this.context.CurrentField != null)
      {
        // A matching field with a non-null value and a nested schema with fields opens a frame of
        // the field's type, and a nested type other than Array or Object throws
        // NotSupportedException; a mismatch leaves the field reported as Null.
        if (this.context.CurrentField.Name == value)
        {
          if (this.jsonReader.TokenType != JsonToken.Null)
          {
            ObjectReaderSchema nested = this.context.CurrentField.Nested;
            int? count = nested != null ? nested.Fields?.Count : new int?();
            int num = 0;
            if (count.GetValueOrDefault() > num & count.HasValue)
              this.EnterContext(this.context.CurrentField.Type);
          }
          this.isFieldSkipped = false;
        }
        else
          this.context.CurrentToken = ObjectReaderToken.Null;
      }
      return true;
    }

    /// <summary>
    /// Per-container state: the field being read, the token reported while skipping, the
    /// container's kind and the schema its fields come from.
    /// </summary>
    private sealed class ReaderFrame
    {
      public ObjectReaderField CurrentField;
      public ObjectReaderToken CurrentToken;
      public ObjectReaderFieldType ContainerType;
      public ObjectReaderSchema ActiveSchema;
    }
  }
}
