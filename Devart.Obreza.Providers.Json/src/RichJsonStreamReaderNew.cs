/*
 * Streams a JSON string or a BSON stream through Newtonsoft readers and reports it as a sequence
 * of tokens shaped by an ObjectReaderSchema, so that object properties come out in schema field
 * order. ReadAsync advances one step per call. A stack of ReaderFrame entries tracks the schema
 * and the field reached at each nested level: SetField moves to the next field or pushes a frame,
 * and SetPrevField pops one. When a property does not match the expected field, a fill mode (the
 * renamed flag) holds the outer reader in place and reports the skipped fields as Null. Object or
 * array values of Text or DataTable fields, and of Array or Object fields with no nested schema
 * fields, are re-serialized and walked through a second JsonTextReader; Token, Type, GetName and
 * the typed getters read whichever reader is active at the position reached by the last Read or
 * ReadAsync.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;

namespace Devart.Obreza.Providers.Json
{
    public class RichJsonStreamReaderNew : IObjectReader, IDisposable
    {
        /// <summary>
        /// Outer reader over the whole document: a JsonTextReader for string input or a BsonReader
        /// for stream input. Close sets it to null, after which Token reports None and Type reports
        /// String.
        /// </summary>
        JsonReader reader;
        /// <summary>
        /// Set when the constructor had to read the first token itself; the first ReadAsync then
        /// reports that root token without advancing and clears the flag.
        /// </summary>
        bool isNewDoc = false;
        /// <summary>
        /// Logical nesting level: 1 after the first read, raised by each frame push and lowered by
        /// each pop. It is compared with reader.Depth to decide when fill mode has caught up with
        /// the reader, and Depth adds the sub-reader depth to it.
        /// </summary>
        int depth = 0;
        /// <summary>
        /// Parent frames saved by SetField(ObjectReaderFieldType) and restored by SetPrevField; an
        /// empty stack means the root frame is current.
        /// </summary>
        private Stack<ReaderFrame> stack { get; set; } = new Stack<ReaderFrame>();
        /// <summary>
        /// Frame for the current level: its schema, the field reached in it, and the token reported
        /// while fill mode is on.
        /// </summary>
        ReaderFrame current;
        /// <summary>
        /// Last JSON property name read from either reader; cleared at closing tokens and when an
        /// array element object starts.
        /// </summary>
        private string name;

        /// <summary>
        /// Fill mode. While true, ReadAsync leaves the outer reader where it is, and each call
        /// moves to the next schema field, with Token returning current.Token2 and every getter
        /// seeing a null value. Example with fields a, b, c and input {"a":1,"c":3}: the read at
        /// "c" selects b, so b is reported as Null; the next read selects c, the name matches, the
        /// flag clears and 3 is reported.
        /// </summary>
        private bool renamed = false;

        /// <summary>
        /// Character position reached by GetText in the current value, or -1 once the value has
        /// been read to its end; reset to 0 when the outer reader advances.
        /// </summary>
        private long columnOffset = 0;

        /// <summary>
        /// When it holds a non-empty string and fill mode is off, Token reports Value and GetValue
        /// returns this string instead of a reader value; it is cleared before each outer read.
        /// </summary>
        private string empty = null;

        /// <summary>
        /// Secondary reader over a captured subtree serialized as compact JSON. While it is set,
        /// ReadAsync walks its tokens before touching the outer reader, and the getters read from
        /// it.
        /// </summary>
        private JsonTextReader jsonTextReader = null;

        /// <summary>
        /// Encodes the string as UTF-8 into a memory stream for a JsonTextReader; a null string
        /// gives an empty stream, so no first token exists and the root type is Unknown.
        /// </summary>
        public RichJsonStreamReaderNew(string str, ObjectReaderSchema schema)
        {
            reader = new JsonTextReader(new StreamReader(CreateDataStream(str)));
            // GetRootType must run before the root frame is built, because it reads the first
            // token, and the frame below depends on RootType and Schema.
            SetRootType(GetRootType());
            SetSchema(schema);
            // Root frame: no field is selected yet, so the first SetField starts at the first
            // schema field; its token and type follow the root container.
            current = new ReaderFrame()
            {
                Field = null,
                Schema2 = Schema,
                Token2 = RootType == ObjectReaderType.Array ? ObjectReaderToken.BeginArray : ObjectReaderToken.BeginObject,
                FieldType = RootType == ObjectReaderType.Array ? ObjectReaderFieldType.Array : ObjectReaderFieldType.Object
            };
        }

        /// <summary>
        /// Reads BSON from the stream. The true argument makes the BsonReader read the root
        /// document as an array, and dates are returned with local kind.
        /// </summary>
        public RichJsonStreamReaderNew(Stream stream, ObjectReaderSchema schema)
        {
            reader = new BsonReader(stream, true, DateTimeKind.Local);
            SetRootType(GetRootType());
            SetSchema(schema);
            current = new ReaderFrame()
            {
                Field = null,
                Schema2 = Schema,
                Token2 = RootType == ObjectReaderType.Array ? ObjectReaderToken.BeginArray : ObjectReaderToken.BeginObject,
                FieldType = RootType == ObjectReaderType.Array ? ObjectReaderFieldType.Array : ObjectReaderFieldType.Object
            };
        }

        /// <summary>
        /// Reads the first token when the reader has not read yet, which holds in both constructors
        /// since each creates a new reader, and sets isNewDoc so that token is not skipped.
        /// Anything other than a start of object or array, including empty input, gives Unknown.
        /// </summary>
        private ObjectReaderType GetRootType()
        {
            if (reader.TokenType == JsonToken.None)
            {
                isNewDoc = true;
                reader.Read();
            }
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    return ObjectReaderType.Object;
                case JsonToken.StartArray:
                    return ObjectReaderType.Array;
                default:
                    return ObjectReaderType.Unknown;
            }
        }
        public ObjectReaderType RootType { get; private set; }

        private void SetRootType(ObjectReaderType value)
        {
            this.RootType = value;
        }

        public ObjectReaderSchema Schema { get; private set; }
        private void SetSchema(ObjectReaderSchema value)
        {
            this.Schema = value;
        }

        public ObjectReaderProperties Properties { get; set; }

        /// <summary>
        /// Returns a MemoryStream positioned at its start; with null data the stream is empty.
        /// </summary>
        protected Stream CreateDataStream(string data)
        {
            MemoryStream stream = new MemoryStream();
            if (data != null)
            {
                byte[] buf = Encoding.UTF8.GetBytes(data);
                stream.Write(buf, 0, buf.Length);
                stream.Position = 0;
            }
            return stream;
        }

        /// <summary>
        /// Closes the sub-reader, then the outer reader, and drops both, so a second call does
        /// nothing; Dispose calls this.
        /// </summary>
        public void Close()
        {
            if (jsonTextReader != null)
            {
                jsonTextReader.Close();
                jsonTextReader = null;
            }
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }

        /// <summary>
        /// Blocks on ReadAsync through Task.Result, so a failure arrives wrapped in an
        /// AggregateException.
        /// </summary>
        public bool Read()
        {
            return this.ReadAsync().Result;
        }

        /// <summary>
        /// Returns true while there is something to report. The order of checks matters: the
        /// pending root token first, then the sub-reader, then fill mode, and only then the outer
        /// reader, because each earlier state must be drained before the outer reader moves on.
        /// </summary>
        public async Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The root token was already read by the constructor, so it is reported now and the
            // root level is counted.
            if (isNewDoc)
            {
                isNewDoc = false;
                depth++;
                return true;
            }

            // read content
            if (this.jsonTextReader != null)
            {
                // Walks the captured subtree. A property name is folded into its value, so one
                // call reports both, and the name is cleared at closing tokens. When the subtree
                // is exhausted, or the value after a name cannot be read, the sub-reader is
                // dropped and this call goes on to the next step.
                if (await this.jsonTextReader.ReadAsync(cancellationToken).ConfigureAwait(false))
                {
                    switch (this.jsonTextReader.TokenType)
                    {
                        case JsonToken.PropertyName:
                            this.name = (string)this.jsonTextReader.Value;
                            if (await this.jsonTextReader.ReadAsync(cancellationToken))
                            {
                                return true;
                            }
                            break;
                        case JsonToken.EndArray:
                        case JsonToken.EndObject:
                            this.name = null;
                            return true;
                        default:
                            return true;
                    }
                }
                this.jsonTextReader.Close();
                this.jsonTextReader = null;
            }

            // Fill mode: advance one schema field without moving the outer reader.
            if (this.renamed)
            {
                // SetField returns false only when the last field of the root level is passed and
                // no frame is left to pop. The root frame is then replaced by one marked as
                // ending, with no field selected, so a later SetField starts again from the first
                // schema field.
                if (!SetField(this.name))
                {
                    this.current = new ReaderFrame()
                    {
                        Field = null,
                        Schema2 = Schema,
                        Token2 = RootType == ObjectReaderType.Array ? ObjectReaderToken.EndArray : ObjectReaderToken.EndObject,
                        FieldType = RootType == ObjectReaderType.Array ? ObjectReaderFieldType.Array : ObjectReaderFieldType.Object
                    };
                    return true;
                }
                // Fill mode ends once the frame is back at the reader's level and has reached an
                // end: either a nested array frame with schema fields has ended, or the frame's
                // end token matches the closing token the reader is on.
                if (this.depth == this.reader.Depth)
                {
                    if (this.depth > 1 && this.current.Token2 == ObjectReaderToken.EndArray && this.current.Schema2?.Fields?.Count > 0)
                    {
                        this.renamed = false;
                    }
                    else if (this.current.Token2 == ObjectReaderToken.EndArray && this.reader.TokenType == JsonToken.EndArray || this.current.Token2 == ObjectReaderToken.EndObject && this.reader.TokenType == JsonToken.EndObject)
                    {
                        this.renamed = false;
                    }
                }

                // When fill mode ends on a field whose value is an object or array, the value is
                // captured the same way as in the PropertyName case below.
                if (!this.renamed && this.current.Field != null && (this.reader.TokenType == JsonToken.StartObject || this.reader.TokenType == JsonToken.StartArray))
                {

                    if (this.reader.TokenType == JsonToken.StartArray && (this.current.Field.Type == ObjectReaderFieldType.Text || this.current.Field.Type == ObjectReaderFieldType.DataTable))
                    {
                        JArray obj = await JArray.LoadAsync(reader, cancellationToken).ConfigureAwait(false);
                        var str2 = obj.ToString(Formatting.None);
                        this.jsonTextReader = new JsonTextReader(new StreamReader(CreateDataStream(str2)));
                    }

                    if (this.reader.TokenType == JsonToken.StartArray && this.current.Field.Type == ObjectReaderFieldType.Array && (this.current.Field.Nested?.Fields?.Count ?? 0) == 0)
                    {
                        JArray obj = await JArray.LoadAsync(reader, cancellationToken).ConfigureAwait(false);
                        var str2 = obj.ToString(Formatting.None);
                        this.jsonTextReader = new JsonTextReader(new StreamReader(CreateDataStream(str2)));
                    }

                    if (this.reader.TokenType == JsonToken.StartObject && (this.current.Field.Type == ObjectReaderFieldType.Text || this.current.Field.Type == ObjectReaderFieldType.DataTable))
                    {
                        JObject obj = await JObject.LoadAsync(reader, cancellationToken).ConfigureAwait(false);
                        var str2 = obj.ToString(Formatting.None);
                        this.jsonTextReader = new JsonTextReader(new StreamReader(CreateDataStream(str2)));
                    }
                    if (this.reader.TokenType == JsonToken.StartObject && this.current.Field.Type == ObjectReaderFieldType.Object && (this.current.Field.Nested?.Fields?.Count ?? 0) == 0)
                    {
                        JObject obj = await JObject.LoadAsync(reader, cancellationToken).ConfigureAwait(false);
                        var str2 = obj.ToString(Formatting.None);
                        this.jsonTextReader = new JsonTextReader(new StreamReader(CreateDataStream(str2)));
                    }
                }
                return true;
            }

            // read next node
            this.empty = null;
            // A new outer token is about to be read, so the sub-reader is dropped and GetText
            // restarts at the first character.
            this.jsonTextReader?.Close();
            this.jsonTextReader = null;
            columnOffset = 0;
            // End of input makes ReadAsync return false.
            if (!await reader.ReadAsync(cancellationToken))
            {
                return false;
            }

            // read content
            switch (reader.TokenType)
            {
                // An object inside an array frame whose schema has fields is an array element: a
                // frame is pushed for it, so its properties map from the first field of the nested
                // schema.
                case JsonToken.StartObject:
                    if (this.current.FieldType == ObjectReaderFieldType.Array && this.current.Schema2?.Fields?.Count > 0)
                    {
                        this.name = null;
                        SetField(ObjectReaderFieldType.Object);
                    }
                    break;

                // Closing an array with schema fields pops back to the frame of the field that
                // held it and marks that frame with an end token; otherwise the current frame
                // moves on to its next field.
                case JsonToken.EndArray:
                    this.name = null;
                    if (this.current.FieldType == ObjectReaderFieldType.Array && this.current.Schema2?.Fields?.Count > 0)
                    {
                        this.renamed = false;
                        SetPrevField();
                    }
                    else
                    {
                        this.SetField(null);
                    }
                    break;

                // The object is closed by advancing past the current field, which pops the level
                // when it was the last. If no property name was seen since the previous close,
                // fill mode starts so the remaining fields are reported. This does not happen when
                // the frame showed EndObject before and shows EndArray now.
                case JsonToken.EndObject:
                    var prevToken = this.current.Token2;
                    SetField(null);
                    if (!this.renamed && !(this.current.Token2 == ObjectReaderToken.EndArray && prevToken == ObjectReaderToken.EndObject))
                    {
                        this.renamed = string.IsNullOrEmpty(this.name);
                    }
                    this.name = null;
                    break;

                // The value is read right away, so Token and the getters describe the value while
                // GetName reports the field.
                case JsonToken.PropertyName:
                    this.name = (string)reader.Value;
                    if (!await reader.ReadAsync(cancellationToken))
                    {
                        return false;
                    }

                    // A property past the last schema field is not in the schema: its value is skipped.
                    if (this.current.Field != null && this.current.Token2 != ObjectReaderToken.BeginObject && this.current.Field.Index + 1 >= this.current.Schema2.Fields.Count)
                    {
                        // SkipAsync consumes the whole value, including any nested object or
                        // array, and the recursive call reports the next token instead. Each
                        // further unmatched property in a row adds one level of recursion.
                        await reader.SkipAsync(cancellationToken).ConfigureAwait(false);
                        return await this.ReadAsync(cancellationToken).ConfigureAwait(false);
                    }

                    // set field name
                    this.SetField(this.name);

                    // set field mode
                    renamed = this.current.Field != null && this.current.Field.Name != this.name;
                    // Fill mode starts when SetField picked a schema field with another name. The
                    // value then stays in the outer reader until fill mode reaches the matching
                    // field. Scalar values go straight to the caller.
                    if (this.renamed || this.current.Field == null || (this.reader.TokenType != JsonToken.StartObject && this.reader.TokenType != JsonToken.StartArray))
                    {
                        break;
                    }

                    // A Text or DataTable field, or an Array or Object field with no nested schema
                    // fields, takes its whole object or array at once. The subtree is loaded,
                    // written out as compact JSON and read again by a new JsonTextReader, so the
                    // outer reader is past it and the caller walks its tokens through the
                    // sub-reader. Until the next read that sub-reader has read nothing, so Token
                    // reports None and GetName gives the property name.
                    if (this.reader.TokenType == JsonToken.StartArray && (this.current.Field.Type == ObjectReaderFieldType.Text || this.current.Field.Type == ObjectReaderFieldType.DataTable))
                    {
                        JArray obj = await JArray.LoadAsync(reader, cancellationToken).ConfigureAwait(false);
                        var str2 = obj.ToString(Formatting.None);
                        this.jsonTextReader = new JsonTextReader(new StreamReader(CreateDataStream(str2)));
                    }

                    if (this.reader.TokenType == JsonToken.StartArray && this.current.Field.Type == ObjectReaderFieldType.Array && (this.current.Field.Nested?.Fields?.Count ?? 0) == 0)
                    {
                        JArray obj = await JArray.LoadAsync(reader, cancellationToken).ConfigureAwait(false);
                        var str2 = obj.ToString(Formatting.None);
                        this.jsonTextReader = new JsonTextReader(new StreamReader(CreateDataStream(str2)));
                    }

                    if (this.reader.TokenType == JsonToken.StartObject && (this.current.Field.Type == ObjectReaderFieldType.Text || this.current.Field.Type == ObjectReaderFieldType.DataTable))
                    {
                        JObject obj = await JObject.LoadAsync(reader, cancellationToken).ConfigureAwait(false);
                        var str2 = obj.ToString(Formatting.None);
                        this.jsonTextReader = new JsonTextReader(new StreamReader(CreateDataStream(str2)));
                    }
                    if (this.reader.TokenType == JsonToken.StartObject && this.current.Field.Type == ObjectReaderFieldType.Object && (this.current.Field.Nested?.Fields?.Count ?? 0) == 0)
                    {
                        JObject obj = await JObject.LoadAsync(reader, cancellationToken).ConfigureAwait(false);
                        var str2 = obj.ToString(Formatting.None);
                        this.jsonTextReader = new JsonTextReader(new StreamReader(CreateDataStream(str2)));
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Logical depth plus the nesting inside the captured subtree, so walking a captured value
        /// continues from the depth of the field that holds it.
        /// </summary>
        public int Depth => this.depth + (this.jsonTextReader?.Depth ?? 0);

        /// <summary>
        /// Checks run in order. A closed reader or the pending root token gives None, and fill mode
        /// gives the frame's stored token. Otherwise the active reader's token is mapped: Integer,
        /// Float, String, Boolean, Undefined, Date and Bytes all become Value, and any unlisted
        /// token throws NotSupportedException.
        /// </summary>
        public ObjectReaderToken Token
        {
            get
            {
                if (this.reader == null || isNewDoc)
                {
                    return ObjectReaderToken.None;
                }

                if (this.renamed)
                {
                    return this.current.Token2;
                }

                if (!string.IsNullOrEmpty(this.empty) && !this.renamed)
                {
                    return ObjectReaderToken.Value;
                }

                var token = this.jsonTextReader?.TokenType ?? reader.TokenType;
                switch (token)
                {
                    case JsonToken.None:
                        return ObjectReaderToken.None;
                    case JsonToken.StartObject:
                        return ObjectReaderToken.BeginObject;
                    case JsonToken.StartArray:
                        return ObjectReaderToken.BeginArray;
                    case JsonToken.EndObject:
                        return ObjectReaderToken.EndObject;
                    case JsonToken.EndArray:
                        return ObjectReaderToken.EndArray;
                    case JsonToken.Null:
                        return ObjectReaderToken.Null;
                    case JsonToken.Integer:
                    case JsonToken.Float:
                    case JsonToken.String:
                    case JsonToken.Boolean:
                    case JsonToken.Undefined:
                    case JsonToken.Date:
                    case JsonToken.Bytes:
                        return ObjectReaderToken.Value;
                    default:
                        throw new NotSupportedException(token.ToString());
                }
            }
        }

        /// <summary>
        /// Outside a captured subtree, the schema field's type is used unless it is String.
        /// Otherwise the type is inferred from the token: a JSON integer gives Int32, a string
        /// gives Text, a float gives Double, and null or closing tokens give String.
        /// </summary>
        public ObjectReaderFieldType Type
        {
            get
            {
                if (this.reader == null || isNewDoc)
                {
                    return ObjectReaderFieldType.String;
                }
                if (this.jsonTextReader == null)
                {
                    var field = this.GetField();
                    if (field != null && field.Type != ObjectReaderFieldType.String)
                    {
                        return field.Type;
                    }
                }
                var token = this.jsonTextReader?.TokenType ?? reader.TokenType;
                switch (token)
                {
                    case JsonToken.None:
                    case JsonToken.Undefined:
                        return ObjectReaderFieldType.String;
                    case JsonToken.StartObject:
                        return ObjectReaderFieldType.Object;
                    case JsonToken.StartArray:
                        return ObjectReaderFieldType.Array;
                    case JsonToken.EndArray:
                    case JsonToken.EndObject:
                        return ObjectReaderFieldType.String;
                    case JsonToken.Null:
                        return ObjectReaderFieldType.String;
                    case JsonToken.Integer:
                        return ObjectReaderFieldType.Int32;
                    case JsonToken.String:
                        return ObjectReaderFieldType.Text;
                    case JsonToken.Float:
                        return ObjectReaderFieldType.Double;
                    case JsonToken.Boolean:
                        return ObjectReaderFieldType.Boolean;
                    case JsonToken.Date:
                        return ObjectReaderFieldType.DateTime;
                    case JsonToken.Bytes:
                        return ObjectReaderFieldType.Bytes;
                    default:
                        throw new NotSupportedException(token.ToString());
                }
            }
        }

        /// <summary>
        /// Inside a captured subtree, the raw property name from the JSON is returned, null at
        /// closing tokens. Otherwise it is the name of the schema field reached, which in fill mode
        /// differs from the property in the input.
        /// </summary>
        public string GetName()
        {
            if (this.jsonTextReader != null)
            {
                return name;
            }
            return current?.Field?.Name;
        }

        /// <summary>
        /// Returns null inside a captured subtree, so Type and callers treat those tokens as having
        /// no schema field.
        /// </summary>
        public ObjectReaderField GetField()
        {
            if (this.jsonTextReader != null)
            {
                return null;
            }
            return current?.Field;
        }

        /// <summary>
        /// Single source for all typed getters: null in fill mode, then the override string, then
        /// the active reader's value.
        /// </summary>
        private object GetValue()
        {
            if (this.renamed)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(this.empty))
            {
                return this.empty;
            }
            return (this.jsonTextReader?.Value ?? this.reader.Value);
        }

        /// <summary>
        /// Null when the value is null, which includes every field reported in fill mode.
        /// </summary>
        public string GetString()
        {
            return GetValue()?.ToString();
        }

        /// <summary>
        /// A JSON boolean is returned directly; other values go through their text. "true" or
        /// "false" in any letter case is accepted; otherwise the text must be an integer, and only
        /// values above zero are true, so "2" gives true while "0" and "-1" give false. Anything
        /// else throws FormatException carrying the text.
        /// </summary>
        public bool GetBoolean()
        {
            var token = (this.jsonTextReader?.TokenType ?? this.reader.TokenType);

            if (token == JsonToken.Boolean)
                return (bool)GetValue();

            var s = (GetValue()?.ToString());

            bool b;
            if (!bool.TryParse(s, out b))
            {
                int i = 0;
                if (!int.TryParse(s, out i))
                {
                    throw new FormatException(s);
                }
                else
                {
                    return i > 0;
                }
            }

            return b;
        }

        /// <summary>
        /// A Date token is returned as read. Text is parsed with the invariant culture: text
        /// without a zone is taken as UTC, and the result is converted to UTC. Unparsable or null
        /// text gives default(DateTime) rather than an error.
        /// </summary>
        public DateTime GetDateTime()
        {
            var token = (this.jsonTextReader?.TokenType ?? this.reader.TokenType);

            if (token == JsonToken.Date)
                return (DateTime)GetValue();

            DateTime d;
            DateTime.TryParse(GetValue()?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out d);
            return d;
        }

        /// <summary>
        /// Convert.ToByte, like the other Convert-based getters here, returns 0 for a null value,
        /// so a field reported in fill mode reads as zero; a number out of range throws
        /// OverflowException.
        /// </summary>
        public byte GetByte()
        {
            return Convert.ToByte(GetValue());
        }

        /// <summary>
        /// A string is decoded as Base64, and invalid text throws FormatException. Any other value
        /// must already be a byte array, as BSON binary data is.
        /// </summary>
        public byte[] GetBytes()
        {
            var token = (this.jsonTextReader?.TokenType ?? this.reader.TokenType);

            if (token == JsonToken.String)
                return Convert.FromBase64String(GetValue()?.ToString());

            return (byte[])GetValue();
        }

        /// <summary>
        /// Goes through ConvertToDecimalInternal so that strings with an exponent also parse.
        /// </summary>
        public decimal GetDecimal()
        {
            return ConvertToDecimalInternal(GetValue());
        }

        public double GetDouble()
        {
            return Convert.ToDouble(GetValue());
        }

        public float GetFloat()
        {
            return Convert.ToSingle(GetValue());
        }

        /// <summary>
        /// The value text must be in a format the Guid constructor accepts, otherwise it throws.
        /// </summary>
        public Guid GetGuid()
        {
            return new Guid(GetValue()?.ToString());
        }

        public short GetInt16()
        {
            return Convert.ToInt16(GetValue());
        }

        public int GetInt32()
        {
            return Convert.ToInt32(GetValue());
        }

        public long GetInt64()
        {
            return Convert.ToInt64(GetValue());
        }

        /// <summary>
        /// Chunked binary reads are not provided; byte values are read whole with GetBytes.
        /// </summary>
        public Task<int> GetBlobAsync(byte[] buffer, int offset, int length)
        {
            throw new NotSupportedException();
        }

        public int GetBlob(byte[] buffer, int offset, int length)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs GetText synchronously and wraps the result in a completed task.
        /// </summary>
        public Task<string> GetTextAsync(int length)
        {
            return Task.FromResult(GetText(length));
        }

        /// <summary>
        /// Returns the value as text in consecutive chunks of up to length characters, tracking the
        /// position in columnOffset. Example for "abcdef" with length 4: the first call gives
        /// "abcd" (offset 4), the second gives "ef" and, being short, sets the offset to -1, and
        /// the third returns null. A value ending exactly on a chunk boundary needs one extra call
        /// that returns null. A null value converts to an empty string and returns null at once.
        /// </summary>
        public string GetText(int length)
        {
            if (columnOffset < 0)
                return null;
            string str = Convert.ToString(GetValue());
            int to = str.Length - (int)columnOffset;
            int rl = to > length ? length : to;
            if (rl > 0)
            {
                str = str.Substring((int)columnOffset, rl);
                columnOffset += rl;
            }
            else
                str = null;
            if (rl < length)
                this.columnOffset = -1;
            return str;
        }

        /// <summary>
        /// A Date token becomes a DateTimeOffset whose offset follows the DateTime kind. Text is
        /// parsed with the invariant culture, with text lacking an offset taken as UTC, and
        /// unparsable text gives default(DateTimeOffset).
        /// </summary>
        public DateTimeOffset GetDateTimeOffset()
        {
            var token = (this.jsonTextReader?.TokenType ?? this.reader.TokenType);

            if (token == JsonToken.Date)
                return new DateTimeOffset((DateTime)GetValue());

            DateTimeOffset d;
            DateTimeOffset.TryParse(GetValue()?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out d);
            return d;
        }

        /// <summary>
        /// For a Date token only the time of day is kept, so a value at 14:30 gives 14:30:00. Text
        /// is parsed as a time span with the invariant culture and gives TimeSpan.Zero when parsing
        /// fails.
        /// </summary>
        public TimeSpan GetTimeSpan()
        {
            var token = (this.jsonTextReader?.TokenType ?? this.reader.TokenType);

            if (token == JsonToken.Date)
            {
                var d = (DateTime)GetValue();
                return new TimeSpan(d.TimeOfDay.Ticks);
            }

            TimeSpan t;
            TimeSpan.TryParse(GetValue()?.ToString(), CultureInfo.InvariantCulture, out t);
            return t;
        }

        /// <summary>
        /// Float and double go through Convert from their binary values. Text containing e or E is
        /// parsed with NumberStyles.Any, so "1.5e3" gives 1500, because Convert.ToDecimal on a
        /// string does not accept exponents. Other values, including JSON integers, go through
        /// Convert with the invariant culture, and null gives 0.
        /// </summary>
        decimal ConvertToDecimalInternal(object value)
        {
            if (value is float)
                return Convert.ToDecimal((float)value);

            if (value is double)
                return Convert.ToDecimal((double)value);

            if (value is decimal)
                return (decimal)value;

            if (value is string)
            {
                string s = ((string)value);
                if (s.IndexOf("e", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    return decimal.Parse(s, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
                else
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }

            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);

        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Opens a nested level for the current field: it saves the frame, raises depth and makes a
        /// new frame whose schema is the field's nested schema. An array level requires a nested
        /// schema and throws InvalidOperationException without one. An object level with no field
        /// selected keeps the current schema, as for an object directly inside the root array. Any
        /// other type throws NotSupportedException.
        /// </summary>
        private void SetField(ObjectReaderFieldType objectType)
        {
            this.depth++;
            switch (objectType)
            {
                case ObjectReaderFieldType.Array:
                    if (this.current.Field.Nested == null)
                    {
                        throw new InvalidOperationException("Nested schema not found.");
                    }
                    stack.Push(this.current);
                    this.current = new ReaderFrame()
                    {
                        Field = this.current.Field,
                        Schema2 = this.current.Field.Nested,
                        Token2 = ObjectReaderToken.BeginArray,
                        FieldType = ObjectReaderFieldType.Array
                    };
                    return;
                case ObjectReaderFieldType.Object:
                    stack.Push(this.current);
                    this.current = new ReaderFrame()
                    {
                        Field = this.current.Field,
                        Schema2 = this.current.Field != null ? this.current.Field.Nested : this.current.Schema2,
                        Token2 = ObjectReaderToken.BeginObject,
                        FieldType = ObjectReaderFieldType.Object
                    };
                    return;
                default:
                    throw new NotSupportedException(objectType.ToString());
            }
        }

        /// <summary>
        /// Returns to the parent frame, marks it as ending according to its own FieldType and
        /// lowers depth. With no saved parent it returns false and changes nothing.
        /// </summary>
        private bool SetPrevField()
        {
            if (this.stack.Count > 0)
            {
                this.current = this.stack.Pop();
                this.current.Token2 = this.current.FieldType == ObjectReaderFieldType.Array ? ObjectReaderToken.EndArray : ObjectReaderToken.EndObject;
                this.depth--;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the frame to the field expected next and reports whether a field or parent frame
        /// was found. A new or just-opened object starts at the first schema field; an empty field
        /// list makes First throw. Otherwise the field after Field.Index is taken, and passing the
        /// last one closes the level through SetPrevField. With no name given and a next field
        /// present, fill mode starts, so that field is reported as missing.
        /// </summary>
        private bool SetField(string name)
        {
            if (this.current.Field == null || this.current.Token2 == ObjectReaderToken.BeginObject)
            {
                this.current.Field = this.current.Schema2.Fields.First();
                this.current.Token2 = ObjectReaderToken.Null;
                this.current.FieldType = ObjectReaderFieldType.String;
            }
            else
            {
                // Relies on Field.Index being the field's position in Schema2.Fields: with three
                // fields and Index 1 the next field is index 2, and with Index 2 the level ends.
                int index = this.current.Field.Index + 1;
                if (index < this.current.Schema2.Fields.Count)
                {
                    this.current.Field = this.current.Schema2.Fields[index];
                    if (string.IsNullOrEmpty(name))
                    {
                        this.renamed = true;
                    }
                }
                else
                {
                    this.renamed = false;
                    return this.SetPrevField();
                }
            }
            // When the picked field matches the property name, a non-null value whose field has
            // nested schema fields opens a nested frame, and fill mode ends. When it does not
            // match, the frame token is set to Null, which Token reports for this field during
            // fill mode.
            if (this.current.Field != null)
            {
                if (this.current.Field.Name == name)
                {
                    if (reader.TokenType != JsonToken.Null && this.current.Field.Nested?.Fields?.Count > 0)
                    {
                        this.SetField(this.current.Field.Type);
                    }
                    this.renamed = false;
                }
                else
                {
                    this.current.Token2 = ObjectReaderToken.Null;
                }
            }
            return true;
        }

        /// <summary>
        /// Per-level state kept on the stack. Schema2 is this level's field list, and Field is the
        /// field reached in it. Token2 is the token reported in fill mode. FieldType marks the
        /// level as an array or an object, and becomes String once a field has been taken.
        /// </summary>
        private sealed class ReaderFrame
        {
            public ObjectReaderField Field;
            public ObjectReaderToken Token2;
            public ObjectReaderFieldType FieldType;
            public ObjectReaderSchema Schema2;
        }
    }
}
