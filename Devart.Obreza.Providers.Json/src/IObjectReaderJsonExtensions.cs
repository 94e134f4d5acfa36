/*
 * Turns the token stream of an IObjectReader into JSON text, a Newtonsoft JToken tree, or calls on
 * any JsonWriter, and also compares and merges two readers. Each walk first advances the reader to
 * a Root or Array token, then handles Object, Array, end, Field and Null tokens. A stack of
 * enclosing containers tells it whether a property name is needed and which end token closes the
 * outermost container. WriteTo and WriteToAsync do the streaming, the ToJsonString methods run
 * them over an in-memory UTF-8 writer, and Compare builds on ToJsonString. Blob and clob values
 * are pulled in chunks until a short read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.Obreza.Providers.Json
{
  public static class IObjectReaderJsonExtensions
  {
    #region ToJsonString

    /// <summary>
    /// Returns null when the reader runs out before reaching a Root or Array token; otherwise
    /// returns the whole top-level container as one string.
    /// </summary>
    public static string ToJsonString(this IObjectReader reader, 
      bool camelCase = false,
      bool formatted = false, CultureInfo culture = null)
    {
      // Skips leading tokens until the reader sits on the start of the top-level object or array,
      // the position WriteTo expects.
      while (reader.Token != ObjectReaderToken.Root && reader.Token != ObjectReaderToken.Array)
      {
        if (!reader.Read())
          return null;
      }

      // The three writers are disposed in reverse order, but the text is taken from the stream
      // inside the block, after the explicit Flush has pushed the buffered characters into it.
      using (var stream = new MemoryStream())
      using (var streamWriter = new StreamWriter(stream))
      using (var jsonWriter = new JsonTextWriter(streamWriter))
      {
        // DateTime values are written converted to UTC, and the culture is only overridden when
        // one is passed.
        jsonWriter.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
        jsonWriter.Formatting = formatted ? Formatting.Indented : Formatting.None;
        if (culture != null)
          jsonWriter.Culture = culture;

        reader.WriteTo(jsonWriter, camelCase);
        jsonWriter.Flush();

        // StreamWriter encodes as UTF-8 by default, so the bytes are decoded back with UTF-8 to
        // give the JSON string.
        return new UTF8Encoding(false).GetString(stream.ToArray());
      }
    }

    /// <summary>
    /// Shortcut for the full overload with PascalCase names, compact output, the writer's default
    /// culture and no re-encoding.
    /// </summary>
    public static async Task<string> ToJsonStringAsync(this IObjectReader reader, CancellationToken cancellationToken = default)
    {
      return await reader.ToJsonStringAsync(false,
        false,
        null,
        null,
        cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Async counterpart of ToJsonString that can also re-encode the result through a given
    /// encoding.
    /// </summary>
    public static async Task<string> ToJsonStringAsync(this IObjectReader reader,
      bool camelCase,
      bool formatted = false, CultureInfo culture = null, Encoding encoding = null, CancellationToken cancellationToken = default)
    {
      while (reader.Token != ObjectReaderToken.Root && reader.Token != ObjectReaderToken.Array)
      {
        if (!await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
          return null;
      }

      using (var stream = new MemoryStream())
      using (var streamWriter = new StreamWriter(stream))
      using (var jsonWriter = new JsonTextWriter(streamWriter))
      {
        jsonWriter.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
        jsonWriter.Formatting = formatted ? Formatting.Indented : Formatting.None;
        if (culture != null)
          jsonWriter.Culture = culture;

        await reader.WriteToAsync(jsonWriter, camelCase, cancellationToken).ConfigureAwait(false);
        await jsonWriter.FlushAsync(cancellationToken).ConfigureAwait(false);

        // The UTF-8 bytes are converted into the target encoding and decoded with it, so
        // characters that encoding cannot hold come back as its replacement characters.
        if (encoding != null)
          return encoding.GetString(Encoding.Convert(new UTF8Encoding(false), encoding, stream.ToArray()));
        
        return new UTF8Encoding(false).GetString(stream.ToArray());
      }
    }

    #endregion

    #region ToJson

    public static JToken ToJson(this IObjectReader reader)
    {
      // Blocks the calling thread until ToJsonAsync completes; an exception from it surfaces
      // wrapped in an AggregateException.
      return reader.ToJsonAsync().Result;
    }

    /// <summary>
    /// Builds a JToken tree instead of text and returns null if no Root or Array token is found;
    /// field names are kept exactly as GetName returns them.
    /// </summary>
    public static async Task<JToken> ToJsonAsync(this IObjectReader reader, CancellationToken cancellationToken = default)
    {
      while (reader.Token != ObjectReaderToken.Root && reader.Token != ObjectReaderToken.Array)
      {
        if (!await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
          return null;
      }

      // The top-level container type follows the token found: an Array token gives a JArray, a
      // Root token gives a JObject.
      JToken jobject;
      if (reader.Token == ObjectReaderToken.Array)
        jobject = new JArray();
      else
        jobject = new JObject();

      JToken current = jobject;
      // Holds the parent containers; current is the container new values go into.
      var stack = new System.Collections.Generic.Stack<JToken>();
      while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
      {
        switch (reader.Token)
        {
          case ObjectReaderToken.Object:
            var obj = new JObject();

            // A nested object is added by position inside an array or stored under its field name
            // inside an object, and the parent is pushed so the matching end token can restore it.
            if (current is JArray currentArray)
              currentArray.Add(obj);
            else if (current is JObject currentObject)
              currentObject[ reader.GetName()] = obj;

            stack.Push(current);
            current = obj;
            break;

          case ObjectReaderToken.Array:
            var array = new JArray();

            // Nested arrays attach the same way: appended to a parent array, or set on the parent
            // object under the field name.
            if (current != null)
            {
              if (current is JArray parentArray)
                parentArray.Add(array);
              else
                current[reader.GetName()] = array;
              stack.Push(current);
            }
            current = array;
            break;
          case ObjectReaderToken.EndObject:
          case ObjectReaderToken.EndArray:
            // An empty stack means this end token closes the top-level container, so the tree is
            // complete.
            if (stack.Count == 0)
            {
              // Reads one token past the closing token before returning; the result of that read
              // is not checked.
              await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
              return jobject;
            }
            current = stack.Pop();
            break;

          case ObjectReaderToken.Field:
          case ObjectReaderToken.Null:
            // Null tokens leave value as null, which becomes a JSON null in the tree.
            object value = null;
            if (reader.Token != ObjectReaderToken.Null)
            {
              if (reader.Type == ObjectReaderFieldType.Blob)
              {
                // Blob bytes are read in 8192-byte chunks until a chunk comes back short: a
                // 20000-byte blob reads 8192, 8192, 3616 and stops; a 16384-byte blob needs a
                // third read that returns 0.
                var blobBuffer = new byte[8192];
                using (var blobStream = new MemoryStream())
                {
                  var length = blobBuffer.Length;
                  while (length == blobBuffer.Length)
                  {
                    length = await reader.GetBlobAsync(blobBuffer, 0, blobBuffer.Length).ConfigureAwait(false);
                    blobStream.Write(blobBuffer, 0, length);
                  }

                  value = blobStream.ToArray();
                }
              }
              else if (reader.Type == ObjectReaderFieldType.Clob)
              {
                // Text is requested in 102400-character chunks; the loop ends on an empty chunk or
                // on one shorter than requested.
                var clobBufferSize = 102400;
                var clobBuffer = new StringBuilder(clobBufferSize);
                string buffer;
                do
                {
                  buffer = await reader.GetTextAsync(clobBufferSize).ConfigureAwait(false);
                  if (string.IsNullOrEmpty(buffer))
                    break;

                  clobBuffer.Append(buffer);
                }
                while (buffer.Length >= clobBufferSize);
                value = clobBuffer.ToString();
              }
              else if (reader.Type == ObjectReaderFieldType.DateTime)
              {
                // Dates are stored as round-trip "O" format strings formatted with the invariant
                // culture, so the tree holds text rather than a date value.
                value = reader.GetDateTime().ToString("O", CultureInfo.InvariantCulture);
              }
              else
                value = reader.GetValue();
            }

            // Inside an array the value is appended; inside an object it is set under the field
            // name.
            if (current is JArray jcurrentArray)
              jcurrentArray.Add(value);
            else
              current[reader.GetName()] = new JValue(value);

            break;
        }
      }
      return jobject;
    }

    #endregion

    /// <summary>
    /// Lowercases only the first character when camelCase is set: "OrderId" becomes "orderId", "ID"
    /// becomes "iD"; null or empty strings are returned unchanged.
    /// </summary>
    static string ToCamelCase(this string str, bool camelCase)
    {
      if (camelCase && !string.IsNullOrEmpty(str))
        return char.ToLowerInvariant(str[0]) + str.Substring(1);

      return str;
    }

    /// <summary>
    /// Streams the reader's current top-level object or array into writer, returning without
    /// writing anything if the reader ends before a Root or Array token.
    /// </summary>
    public static void WriteTo(this IObjectReader reader, JsonWriter writer, bool camelCase = false)
    {
      while (reader.Token != ObjectReaderToken.Root && reader.Token != ObjectReaderToken.Array)
      {
        if (!reader.Read())
          return;
      }

      // isArray describes the container being written now; it decides whether a property name must
      // be written before each value.
      bool isArray = false;
      if (reader.Token == ObjectReaderToken.Array)
      {
        isArray = true;
        writer.WriteStartArray();
      }
      else
        writer.WriteStartObject();

      int length;
      // Each entry saves the isArray of the enclosing container, pushed on a nested start and
      // popped on its end.
      var stack = new System.Collections.Generic.Stack<bool>();
      while (reader.Read())
      {
        ObjectReaderToken token = reader.Token;
        switch (token)
        {
          case ObjectReaderToken.Object:
            if (!isArray)
              writer.WritePropertyName(reader.GetName().ToCamelCase(camelCase));
            writer.WriteStartObject();
            stack.Push(isArray);
            isArray = false;
            break;

          case ObjectReaderToken.Array:
            // The property name is written only when the enclosing container is an object.
            if (!isArray)
              writer.WritePropertyName(reader.GetName().ToCamelCase(camelCase));
            writer.WriteStartArray();
            stack.Push(isArray);
            isArray = true;
            break;

          case ObjectReaderToken.EndObject:
          case ObjectReaderToken.EndArray:
            if (token == ObjectReaderToken.EndArray)
              writer.WriteEndArray();
            else
              writer.WriteEndObject();
            // An empty stack means the top-level container just closed; one more token is read
            // before leaving.
            if (stack.Count == 0)
            {
              reader.Read();
              return;
            }
            isArray = stack.Pop();
            break;

          case ObjectReaderToken.Field:
          case ObjectReaderToken.Null:
            // Fields and nulls inside an object are preceded by their name, in camel case when
            // requested; inside an array they are written bare.
            if (!isArray)
              writer.WritePropertyName(reader.GetName().ToCamelCase(camelCase));
            if (token != ObjectReaderToken.Null)
            {
              if (reader.Type == ObjectReaderFieldType.Blob)
              {
                MemoryStream blobStream = null;
                try
                {
                  // Blob bytes are read 102400 at a time until a read returns fewer: a 250000-byte
                  // blob reads 102400, 102400, 45200; the collected bytes are written as one
                  // value, which JsonTextWriter emits as Base64 text.
                  var blobBufferSize = 102400;
                  var blobBuffer = new byte[blobBufferSize];
                  blobStream = new MemoryStream();

                  length = 0;
                  int totalLength = 0;
                  do
                  {
                    length = reader.GetBlob(blobBuffer, 0, blobBufferSize);
                    totalLength += length;
                    if (length > 0)
                      blobStream.Write(blobBuffer, 0, length);
                  }
                  while (length >= blobBufferSize);

                  writer.WriteValue(blobStream.ToArray());
                }
                finally
                {
                  blobStream?.Dispose();
                }
              }
              else if (reader.Type == ObjectReaderFieldType.Clob)
              {
                // Clob text is collected in 102400-character requests until a request returns
                // empty or short, then written as one string value.
                var clobBufferSize = 102400;
                var clobBuffer = new StringBuilder(clobBufferSize);
                string buffer;
                do
                {
                  buffer = reader.GetText(clobBufferSize);
                  if (string.IsNullOrEmpty(buffer))
                    break;
                  clobBuffer.Append(buffer);
                }
                while (buffer.Length >= clobBufferSize);
                writer.WriteValue(clobBuffer.ToString());
              }
              else
                writer.WriteValue(reader.GetValue());
            }
            else
              writer.WriteNull();
            break;
        }
      }
    }

    /// <summary>
    /// Async form of WriteTo with the same token handling; its blob reads use 8192-byte chunks.
    /// </summary>
    public static async Task WriteToAsync(this IObjectReader reader, 
      JsonWriter writer,
      bool camelCase = false,
      CancellationToken cancellationToken = default)
    {
      while (reader.Token != ObjectReaderToken.Root && reader.Token != ObjectReaderToken.Array)
      {
        if (!await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
          return;
      }

      bool isArray = false;
      if (reader.Token == ObjectReaderToken.Array)
      {
        isArray = true;
        await writer.WriteStartArrayAsync(cancellationToken).ConfigureAwait(false);
      }
      else
        await writer.WriteStartObjectAsync(cancellationToken).ConfigureAwait(false);

      int length;
      var stack = new System.Collections.Generic.Stack<bool>();
      while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
      {
        ObjectReaderToken token = reader.Token;
        switch (token)
        {
          case ObjectReaderToken.Object:
            if (!isArray)
              await writer.WritePropertyNameAsync(reader.GetName().ToCamelCase(camelCase), cancellationToken).ConfigureAwait(false);
            await writer.WriteStartObjectAsync(cancellationToken).ConfigureAwait(false);
            stack.Push(isArray);
            isArray = false;
            break;

          case ObjectReaderToken.Array:
            if (!isArray)
              await writer.WritePropertyNameAsync(reader.GetName().ToCamelCase(camelCase), cancellationToken).ConfigureAwait(false);
            await writer.WriteStartArrayAsync(cancellationToken).ConfigureAwait(false);
            stack.Push(isArray);
            isArray = true;
            break;

          case ObjectReaderToken.EndObject:
          case ObjectReaderToken.EndArray:
            if (token == ObjectReaderToken.EndArray)
              await writer.WriteEndArrayAsync(cancellationToken).ConfigureAwait(false);
            else
              await writer.WriteEndObjectAsync(cancellationToken).ConfigureAwait(false);
            // As in WriteTo, closing the top-level container ends the walk after reading one more
            // token.
            if (stack.Count == 0)
            {
              await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
              return;
            }
            isArray = stack.Pop();
            break;

          case ObjectReaderToken.Field:
          case ObjectReaderToken.Null:
            if (!isArray)
              await writer.WritePropertyNameAsync(reader.GetName().ToCamelCase(camelCase), cancellationToken).ConfigureAwait(false);
            if (token != ObjectReaderToken.Null)
            {
              if (reader.Type == ObjectReaderFieldType.Blob)
              {
                // Same chunked blob loop as ToJsonAsync: reading continues while each read fills
                // the whole 8192-byte buffer.
                var blobBuffer = new byte[8192];
                using (var blobStream = new MemoryStream())
                {
                  length = blobBuffer.Length;
                  while (length == blobBuffer.Length)
                  {
                    length = await reader.GetBlobAsync(blobBuffer, 0, blobBuffer.Length).ConfigureAwait(false);
                    await blobStream.WriteAsync(blobBuffer, 0, length).ConfigureAwait(false);
                  }

                  await writer.WriteValueAsync(blobStream.ToArray(), cancellationToken).ConfigureAwait(false);
                }
              }
              else if (reader.Type == ObjectReaderFieldType.Clob)
              {
                // Here the loop goes on while the accumulated text is at least 102400 characters
                // long, and stops early on an empty chunk.
                var clobBufferSize = 102400;
                var clobBuffer = new StringBuilder(clobBufferSize);
                do
                {
                  var buffer = await reader.GetTextAsync(clobBufferSize).ConfigureAwait(false);
                  if (string.IsNullOrEmpty(buffer))
                    break;
                  
                  clobBuffer.Append(buffer);
                }
                while (clobBuffer.Length >= clobBufferSize);
                await writer.WriteValueAsync(clobBuffer.ToString(), cancellationToken).ConfigureAwait(false);
              }
              else
                await writer.WriteValueAsync(reader.GetValue(), cancellationToken).ConfigureAwait(false);
            }
            else
              await writer.WriteNullAsync(cancellationToken).ConfigureAwait(false);
            break;
        }
      }
    }

    /// <summary>
    /// Serializes both readers with default options and compares the strings; returns true on a
    /// match, and otherwise throws with both texts in the message instead of returning false.
    /// </summary>
    public static bool Compare(this IObjectReader reader, IObjectReader other)
    {
      var thisJson = reader.ToJsonString();
      var otherJson = other.ToJsonString();

      var result = thisJson.Equals(otherJson);

      if (!result)
        throw new Exception($"Expected table: {Environment.NewLine}" + otherJson + $"{Environment.NewLine}actual table:{Environment.NewLine}" + thisJson);

      return result;
    }

    /// <summary>
    /// Combines two readers into a DictionaryObjectReader; when either is null the other is
    /// returned unchanged.
    /// </summary>
    public static IObjectReader Merge(this IObjectReader reader, IObjectReader other)
    {
      if (reader == null)
        return other;

      if (other == null)
        return reader;

      // Both readers are flattened to dictionaries first, and the combination rule is picked by
      // the pair of root types.
      var data1 = reader.ToDictionary();
      var data2 = other.ToDictionary();
      DictionaryObjectReader result;

      switch (reader.RootType)
      {
        case ObjectReaderType.Array:
          if (other.RootType == ObjectReaderType.Array)
          {
            // An array root is expected to hold its rows as a list in the first dictionary entry.
            var rows1 = (System.Collections.IList)data1.First().Value;
            var rows2 = (System.Collections.IList)data2.First().Value;

            // Rows are paired by index, so both arrays must have the same row count or an
            // InvalidOperationException is thrown.
            if (rows1.Count != rows2.Count)
              throw new InvalidOperationException();

            var resultRows = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<object, object>>();
            for (int iRow = 0; iRow < rows1.Count; iRow++)
            {
              // Each result row holds the keys of the first row followed by those of the second; a
              // key found in both makes Dictionary.Add throw an ArgumentException.
              var resultRow = new System.Collections.Generic.Dictionary<object, object>();
              foreach (System.Collections.DictionaryEntry t in (System.Collections.IDictionary)rows1[iRow])
                resultRow.Add(t.Key, t.Value);

              foreach (System.Collections.DictionaryEntry t in (System.Collections.IDictionary)rows2[iRow])
                resultRow.Add(t.Key, t.Value);

              resultRows.Add(resultRow);
            }

            result = new DictionaryObjectReader(resultRows);
          }
          else if (other.RootType == ObjectReaderType.Object)
          {
            // Array merged with an object: every row of the array gets all key/value pairs of the
            // object added to it.
            var rows1 = (System.Collections.IList)data1.First().Value;

            var resultRows = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<object, object>>();
            for (int iRow = 0; iRow < rows1.Count; iRow++)
            {
              var resultRow = new System.Collections.Generic.Dictionary<object, object>();
              foreach (System.Collections.DictionaryEntry t in (System.Collections.IDictionary)rows1[iRow])
                resultRow.Add(t.Key, t.Value);

              foreach (var t in data2)
                resultRow.Add(t.Key, t.Value);

              resultRows.Add(resultRow);
            }

            result = new DictionaryObjectReader(resultRows);
          }
          else
            throw new InvalidOperationException();
          break;
        case ObjectReaderType.Object:
          if (other.RootType == ObjectReaderType.Array)
          {
            // Object merged with an array: the array may hold zero or one row; with zero rows the
            // object passes through unchanged.
            var rows2 = (System.Collections.IList)data2.First().Value;

            if (rows2.Count > 1)
              throw new InvalidOperationException();

            for (int iRow = 0; iRow < rows2.Count; iRow++)
            {
              foreach (System.Collections.DictionaryEntry t in (System.Collections.IDictionary)rows2[iRow])
                data1.Add(t.Key, t.Value);
            }

            result = new DictionaryObjectReader(data1);
          }
          else if (other.RootType == ObjectReaderType.Object)
          {
            // Object merged with object: the second reader's keys are added into the first
            // reader's dictionary.
            foreach (var t in data2)
              data1.Add(t.Key, t.Value);

            result = new DictionaryObjectReader(data1);
          }
          else
            throw new InvalidOperationException();
          break;
        default:
          throw new InvalidOperationException();
      }

      // A new schema receives the first reader's fields and then the second's; the second reader's
      // fields are added only when the first reader has a schema.
      result.Schema = new ObjectReaderSchema();
      if (reader.Schema != null)
      {
        foreach (var field in reader.Schema.Fields)
          result.Schema.Add(field);

        if (other.Schema != null)
        {
          foreach (var field in other.Schema.Fields)
            result.Schema.Add(field);
        }
      }

      return result;
    }
  }
}
