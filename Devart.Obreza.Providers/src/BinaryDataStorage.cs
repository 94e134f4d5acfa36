/*
 * Buffers a stream of structured tokens in a compact binary form, either in one MemoryStream or in
 * a file on disk, and replays it later through a binary reader. Data arrives in bulk from
 * FillAsync, which copies every token of an IObjectReader and counts objects, or piece by piece
 * through the Write methods. In file mode each write opens the file for append and closes it
 * afterwards, while memory mode keeps one open buffer for the storage's lifetime. GetReader allows
 * one reader at a time until Reset, and GetCloneableReader hands out independent snapshots in
 * memory mode. The schema and root type captured at the first write are passed to each reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
  public class BinaryDataStorage : IDisposable
  {
    /// <summary>
    /// In memory mode, the only buffer for all written data. In file mode it is replaced by a fresh
    /// append stream on each write and disposed after it.
    /// </summary>
    private Stream writeStream;
    /// <summary>
    /// Created lazily by GetReadStream for the current reader and released by Reset or Dispose.
    /// </summary>
    private Stream readStream;
    private readonly string filePath;
    /// <summary>
    /// Copied from the first FillAsync source. While it is non-empty, property names are left out
    /// of the written data.
    /// </summary>
    private ObjectReaderSchema schema;
    /// <summary>
    /// FillAsync on an empty store always sets it, while the Write methods set it only when it is
    /// still null.
    /// </summary>
    private ObjectReaderType? rootType;
    /// <summary>
    /// Non-null while a reader from GetReader is outstanding, which is what IsBusy reports.
    /// </summary>
    private ObjectBinaryReader reader;
    private bool isDisposed;
    private long count;
    private EventHandler onCountChanged;

    /// <summary>
    /// File mode deletes any existing file so the storage starts empty, and it leaves writeStream
    /// null until a write opens it. Memory mode creates its buffer here.
    /// </summary>
    public BinaryDataStorage(string filePath = null)
    {
      this.filePath = filePath;
      if (!IsFileStorage())
      {
        writeStream = new MemoryStream();
      }
      else if (File.Exists(filePath))
      {
        File.Delete(filePath);
      }
    }

    public event EventHandler OnCountChanged
    {
      add { this.onCountChanged += value; }
      remove { this.onCountChanged -= value; }
    }

    public long Count => count;

    /// <summary>
    /// Raises OnCountChanged once for every increment that FillAsync makes.
    /// </summary>
    private void SetCount(long newCount)
    {
      count = newCount;
      onCountChanged?.Invoke(this, EventArgs.Empty);
    }

    private bool IsFileStorage()
    {
      return !string.IsNullOrEmpty(filePath);
    }

    public bool HasSchema => schema != null && !schema.IsEmpty;

    public bool IsBusy => reader != null;

    /// <summary>
    /// The parameter hides the reader field, so inside this method "reader" means the source being
    /// copied.
    /// </summary>
    public async Task FillAsync(IObjectReader reader)
    {
      if (IsFileStorage())
        writeStream = File.Open(filePath, FileMode.Append, FileAccess.Write);

      try
      {
        // FileMode.Append puts the position at the end of the file, so zero means nothing has been
        // written yet in either mode. Later fills append data but keep the first schema and root
        // type.
        if (writeStream.Position == 0)
        {
          schema = reader.Schema == null || reader.Schema.IsEmpty ? null : reader.Schema.Copy();
          rootType = reader.RootType;
        }

        // hasName is true inside arrays, whose elements carry no names. The stack saves the outer
        // flag at each container start and restores it at the end. objDepth is the depth of the
        // first object seen. For [ {..}, {..} ] it is 1, so each object that closes back to depth
        // 1 adds one to Count, and nested objects are not counted.
        bool hasName = false;
        int depth = 0;
        int? objDepth = null;
        var hasPropsStack = new Stack<bool>();
        while (await reader.ReadAsync().ConfigureAwait(false))
        {
          switch (reader.Token)
          {
            case ObjectReaderToken.ObjectStart:
              if (objDepth == null)
                objDepth = depth;
              depth++;

              // The root container gets no name because the stack is still empty. Array elements
              // get none because hasName is true there.
              if (!hasName && hasPropsStack.Count > 0 && !HasSchema)
                ObjectBinaryWriter.WritePropertyName(writeStream, reader.GetName());

              ObjectBinaryWriter.WriteStartObject(writeStream);

              hasPropsStack.Push(hasName); // save hasName before writing object
              hasName = false;
              break;

            case ObjectReaderToken.ArrayStart:
              depth++;
              if (!hasName && hasPropsStack.Count > 0 && !HasSchema)
                ObjectBinaryWriter.WritePropertyName(writeStream, reader.GetName());

              ObjectBinaryWriter.WriteStartArray(writeStream);
              hasPropsStack.Push(hasName); // save hasName before writing object
              // The array's contents are elements without names.
              hasName = true;
              break;

            case ObjectReaderToken.ObjectEnd:
              depth--;
              ObjectBinaryWriter.WriteEndObject(writeStream);
              // The Count check means an unmatched end token leaves hasName false instead of
              // throwing on an empty stack.
              hasName = hasPropsStack.Count > 0 && hasPropsStack.Pop(); // restore hasName
              if (depth == objDepth)
                SetCount(Count + 1);
              break;

            case ObjectReaderToken.ArrayEnd:
              depth--;
              ObjectBinaryWriter.WriteEndArray(writeStream);
              hasName = hasPropsStack.Count > 0 && hasPropsStack.Pop(); // restore hasName
              break;

            case ObjectReaderToken.Null:
              // Unlike containers, scalars do not check the stack, so a bare scalar at root level
              // is also preceded by its name when there is no schema.
              if (!hasName && !HasSchema)
                ObjectBinaryWriter.WritePropertyName(writeStream, reader.GetName());

              ObjectBinaryWriter.WriteNull(writeStream);
              break;

            case ObjectReaderToken.Value:
              if (!hasName && !HasSchema)
                ObjectBinaryWriter.WritePropertyName(writeStream, reader.GetName());

              switch (reader.Type)
              {
                case ObjectReaderFieldType.Boolean:
                  ObjectBinaryWriter.WriteBoolean(writeStream, reader.GetBoolean());
                  break;
                case ObjectReaderFieldType.Byte:
                  ObjectBinaryWriter.WriteByte(writeStream, reader.GetByte());
                  break;
                case ObjectReaderFieldType.Bytes:
                  ObjectBinaryWriter.WriteBytes(writeStream, reader.GetBytes());
                  break;
                // Both kinds share one encoding, so the written data does not keep the difference
                // between them.
                case ObjectReaderFieldType.Date:
                case ObjectReaderFieldType.DateTime:
                  ObjectBinaryWriter.WriteDateTime(writeStream, reader.GetDateTime());
                  break;
                case ObjectReaderFieldType.DateTimeOffset:
                  ObjectBinaryWriter.WriteDateTimeOffset(writeStream, reader.GetDateTimeOffset());
                  break;
                case ObjectReaderFieldType.Time:
                  ObjectBinaryWriter.WriteTimeSpan(writeStream, reader.GetTimeSpan());
                  break;
                case ObjectReaderFieldType.Decimal:
                  ObjectBinaryWriter.WriteDecimal(writeStream, reader.GetDecimal());
                  break;
                case ObjectReaderFieldType.Double:
                  ObjectBinaryWriter.WriteDouble(writeStream, reader.GetDouble());
                  break;
                case ObjectReaderFieldType.Float:
                  ObjectBinaryWriter.WriteFloat(writeStream, reader.GetFloat());
                  break;
                case ObjectReaderFieldType.Guid:
                  ObjectBinaryWriter.WriteGuid(writeStream, reader.GetGuid());
                  break;
                case ObjectReaderFieldType.Int16:
                  ObjectBinaryWriter.WriteInt16(writeStream, reader.GetInt16());
                  break;
                case ObjectReaderFieldType.Int32:
                  ObjectBinaryWriter.WriteInt32(writeStream, reader.GetInt32());
                  break;
                case ObjectReaderFieldType.Int64:
                  ObjectBinaryWriter.WriteInt64(writeStream, reader.GetInt64());
                  break;
                case ObjectReaderFieldType.String:
                  ObjectBinaryWriter.WriteString(writeStream, reader.GetString());
                  break;
                // The blob is copied in chunks of 102400 bytes, each chunk after a block header.
                // The loop stops when GetBlobAsync returns 0, and EmptyLargeData closes the
                // sequence.
                case ObjectReaderFieldType.Blob:
                  ObjectBinaryWriter.BeginLargeData(writeStream, true);
                  var blockBytes = new byte[1024 * 100];
                  int actualCount;
                  while ((actualCount = await reader.GetBlobAsync(blockBytes, 0, blockBytes.Length).ConfigureAwait(false)) > 0)
                  {
                    ObjectBinaryWriter.BlockLargeData(writeStream, actualCount);
                    writeStream.Write(blockBytes, 0, actualCount);
                  }
                  ObjectBinaryWriter.EmptyLargeData(writeStream);
                  break;
                // Text is requested 102400 characters at a time and written as UTF-8, so a block's
                // byte length can exceed its character count. Only a full chunk asks for more. For
                // 250000 characters the chunks are 102400, 102400 and 45200, and then the loop
                // stops.
                case ObjectReaderFieldType.Text:
                  ObjectBinaryWriter.BeginLargeData(writeStream, false);
                  string text;
                  do
                  {
                    text = await reader.GetTextAsync(1024 * 100).ConfigureAwait(false);
                    if (string.IsNullOrEmpty(text))
                      break;

                    var block = Encoding.UTF8.GetBytes(text);
                    ObjectBinaryWriter.BlockLargeData(writeStream, block.Length);
                    writeStream.Write(block, 0, block.Length);
                  }
                  while (1024 * 100 <= text.Length);
                  ObjectBinaryWriter.EmptyLargeData(writeStream);
                  break;
                default:
                  // Tokens already copied stay in the storage when this throws.
                  throw new InvalidOperationException($"Unexpected reader type: '{reader.Type}'");
              }
              break;
          }
        }
      }
      finally
      {
        // The file's append stream is closed even on failure. The memory buffer stays open for
        // further writes and for reading.
        if (IsFileStorage())
          writeStream?.Dispose();
      }
    }

    public void WriteValue(object newValue)
    {
      // Each call reopens the file for append and closes it again.
      if (IsFileStorage())
        using (writeStream = File.Open(filePath, FileMode.Append, FileAccess.Write))
          BinaryDataStorage.WriteValue(writeStream, newValue);
      else
        BinaryDataStorage.WriteValue(writeStream, newValue);
    }

    /// <summary>
    /// Writes null as a null marker and maps each supported CLR type to its writer. sbyte is
    /// widened to Int16. Other types, such as uint or char, throw.
    /// </summary>
    private static void WriteValue(Stream stream, object value)
    {
      if (value == null)
      {
        ObjectBinaryWriter.WriteNull(stream);
        return;
      }

      switch (value)
      {
        case bool boolValue:
          ObjectBinaryWriter.WriteBoolean(stream, boolValue);
          break;
        case byte byteValue:
          ObjectBinaryWriter.WriteByte(stream, byteValue);
          break;
        case byte[] bytesValue:
          ObjectBinaryWriter.WriteBytes(stream, bytesValue);
          break;
        case DateTime dateTimeValue:
          ObjectBinaryWriter.WriteDateTime(stream, dateTimeValue);
          break;
        case DateTimeOffset dateTimeOffsetValue:
          ObjectBinaryWriter.WriteDateTimeOffset(stream, dateTimeOffsetValue);
          break;
        case TimeSpan timeSpanValue:
          ObjectBinaryWriter.WriteTimeSpan(stream, timeSpanValue);
          break;
        case decimal decimalValue:
          ObjectBinaryWriter.WriteDecimal(stream, decimalValue);
          break;
        case double doubleValue:
          ObjectBinaryWriter.WriteDouble(stream, doubleValue);
          break;
        case float floatValue:
          ObjectBinaryWriter.WriteFloat(stream, floatValue);
          break;
        case Guid guidValue:
          ObjectBinaryWriter.WriteGuid(stream, guidValue);
          break;
        case sbyte sbyteValue:
          ObjectBinaryWriter.WriteInt16(stream, sbyteValue);
          break;
        case short shortValue:
          ObjectBinaryWriter.WriteInt16(stream, shortValue);
          break;
        case int intValue:
          ObjectBinaryWriter.WriteInt32(stream, intValue);
          break;
        case long longValue:
          ObjectBinaryWriter.WriteInt64(stream, longValue);
          break;
        case string stringValue:
          ObjectBinaryWriter.WriteString(stream, stringValue);
          break;
        default:
          throw new InvalidOperationException("Unexpected value type: '" + value.GetType().Name + "'");
      }
    }

    public void WriteArrayStart()
    {
      // The first structural write decides the root type unless a fill or an earlier write already
      // set it.
      if (rootType == null)
        rootType = ObjectReaderType.Array;

      if (IsFileStorage())
        using (writeStream = File.Open(filePath, FileMode.Append, FileAccess.Write))
          ObjectBinaryWriter.WriteStartArray(writeStream);
      else
        ObjectBinaryWriter.WriteStartArray(writeStream);
    }

    public void WriteArrayEnd()
    {
      if (IsFileStorage())
        using (writeStream = File.Open(filePath, FileMode.Append, FileAccess.Write))
          ObjectBinaryWriter.WriteEndArray(writeStream);
      else
        ObjectBinaryWriter.WriteEndArray(writeStream);
    }

    public void WriteObjectStart()
    {
      if (rootType == null)
        rootType = ObjectReaderType.Object;

      if (IsFileStorage())
        using (writeStream = File.Open(filePath, FileMode.Append, FileAccess.Write))
          ObjectBinaryWriter.WriteStartObject(writeStream);
      else
        ObjectBinaryWriter.WriteStartObject(writeStream);
    }

    public void WriteObjectEnd()
    {
      if (IsFileStorage())
        using (writeStream = File.Open(filePath, FileMode.Append, FileAccess.Write))
          ObjectBinaryWriter.WriteEndObject(writeStream);
      else
        ObjectBinaryWriter.WriteEndObject(writeStream);
    }

    public void WriteProperty(string name)
    {
      // Writing a property first sets the root type to Scalar.
      if (rootType == null)
        rootType = ObjectReaderType.Scalar;

      if (IsFileStorage())
        using (writeStream = File.Open(filePath, FileMode.Append, FileAccess.Write))
          ObjectBinaryWriter.WritePropertyName(writeStream, name);
      else
        ObjectBinaryWriter.WritePropertyName(writeStream, name);
    }

    /// <summary>
    /// Only one reader may exist until Reset is called. The reader receives GetReadStream as a
    /// delegate rather than an open stream, and disposeStream is passed on to it.
    /// </summary>
    public IObjectReader GetReader(bool disposeStream = false)
    {
      if (IsBusy)
        throw new InvalidOperationException("BinaryDataStorage synchronous reader is busy. Close the existing reader first.");

      reader = new ObjectBinaryReader(this.GetReadStream, null, disposeStream);
      if (HasSchema)
        reader.SetSchema(schema);
      reader.SetRootType(rootType);
      return reader;
    }

    public IObjectReader GetCloneableReader()
    {
      // It needs the in-memory buffer, so file mode throws.
      if (IsFileStorage())
        throw new InvalidOperationException("Cloneable reader is not supported for file storage.");

      // ToArray takes a snapshot, so later writes do not affect this reader and it does not count
      // toward IsBusy.
      return new CloneableObjectBinaryReader(((MemoryStream)writeStream).ToArray(), HasSchema ? schema : null, rootType);
    }

    /// <summary>
    /// Frees the way for a new GetReader call. When no reader is outstanding, nothing is released.
    /// </summary>
    public void Reset()
    {
      if (reader != null)
      {
        reader.Dispose();
        reader = null;
        readStream?.Dispose();
        readStream = null;
      }
    }

    private Task<Stream> GetReadStream()
    {
      if (IsFileStorage())
      {
        if (readStream != null)
          return Task.FromResult(readStream);

        readStream = File.OpenRead(this.filePath);
        return Task.FromResult(readStream);
      }

      // The copy is a snapshot. Writes made after it stay invisible to readers until Reset
      // discards readStream.
      if (readStream == null)
      {
        readStream = new MemoryStream();
        writeStream.Position = 0;
        // CopyTo leaves writeStream at its end, so later writes still append.
        writeStream.CopyTo(readStream);
        readStream.Position = 0;
      }

      return Task.FromResult(readStream);
    }

    public void Dispose()
    {
      // Streams are released only once, but deleting the file is attempted on every call and any
      // failure is ignored.
      if (!isDisposed)
      {
        reader?.Dispose();
        writeStream?.Dispose();
        readStream?.Dispose();

        isDisposed = true;
      }

      if (IsFileStorage() && File.Exists(filePath))
      {
        try
        {
          File.Delete(filePath);
        }
        catch (Exception)
        {
        }
      }
    }
  }
}
