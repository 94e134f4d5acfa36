/*
 * Serializes the token stream of an IObjectReader into binary blocks through ObjectBinaryWriter,
 * for callers that read the whole stream one block at a time. All state lives in fields: reader
 * position, nesting depth, the array flag stack and the open large-field flag. Each GetBlockData
 * call therefore resumes exactly where the last block stopped. WriteBlock fills a stream up to the
 * buffer size, handing large blob or text values to AddLargeField, which writes them in pieces
 * that can span several blocks. Callers repeat GetBlockData while HasData is true and treat a null
 * result as a stream that ended inside an open structure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.Remote
{
	public class BufferSplitter
	{
		/// <summary>
		/// bufferSize must be positive and reader non-null, otherwise the constructor throws.
		/// </summary>
		public BufferSplitter(IObjectReader reader, Int32 bufferSize)
		{
			if (bufferSize <= 0)
				throw new ArgumentOutOfRangeException(SR.ArgumentOutOfRange_BufferSizeMusBeGreater);

			_reader = reader ?? throw new ArgumentNullException(SR.ArgumentNull_Reader);
			_bufferSize = bufferSize;
			// Property names are written only when the reader has no schema or an empty one; with
			// a non-empty schema the output carries values without names.
			_hideDataInMemoryStream = reader.Schema == null || reader.Schema.IsEmpty;

			// One stream is reused for every block, with its initial capacity set to the buffer
			// size.
			_blockSendingStream = new MemoryStream(bufferSize);
		}

		public async Task<Byte[]> GetBlockData(bool compressed)
		{
			// The reset is required because WriteBlock throws when the position is already at or
			// past the buffer size, which is where the previous block usually left it.
			_blockSendingStream.Position = 0;
			_blockSendingStream.SetLength(0);

			// False means the reader ended while an object, array or large field was still open.
			bool result = await WriteBlock(_blockSendingStream).ConfigureAwait(false);

			if (result)
			{
				// An empty block is returned as an empty array and is never compressed.
				if (compressed && _blockSendingStream.Length > 0)
				{
					_blockSendingStream.Position = 0;

					MemoryStream outputStream = new MemoryStream();
					// Disposing the GZipStream flushes the gzip trailer into outputStream before
					// ToArray, which MemoryStream still allows after the stream is closed.
					using (GZipStream gZipStream = new GZipStream(outputStream, CompressionMode.Compress))
						_blockSendingStream.CopyTo(gZipStream);

					return outputStream.ToArray();
				}
				else
				{
					return _blockSendingStream.ToArray();
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Writes tokens until the stream position reaches the buffer size; the check runs before
		/// each token, so the last value can overshoot, e.g. with size 100 and position 95, a
		/// 20-byte string still ends past 100.
		/// </summary>
		public async Task<Boolean> WriteBlock(MemoryStream input)
		{
			if (input.Position >= _bufferSize)
				throw new ArgumentException(SR.Argument_StreamPositionExceedsBufferSize);

			while (input.Position < _bufferSize)
			{
				// While a large field is open, every pass continues it instead of reading a new
				// token, and the reader must still be on a large type.
				if (_largeDataFlagSet)
				{
					if (_reader.Type != ObjectReaderFieldType.LargeBlob && _reader.Type != ObjectReaderFieldType.LargeText)
						throw new InvalidOperationException(String.Format(SR.NotSupported_LargeDataIsNotReady, _reader.Type));

					await AddLargeField(input, _reader.Type == ObjectReaderFieldType.LargeBlob).ConfigureAwait(false);

					continue;
				}

				if (_hideNextToken)
				{
					_hideNextToken = false;
				}
				else
				{
					// Exhausting the reader sets the finished flag for good and ends the block.
					_dataFinished = !await _reader.ReadAsync().ConfigureAwait(false);
					if (_dataFinished)
						break;
				}

				switch (_reader.Token)
				{
					case ObjectReaderToken.StartObject:
						// A nested container whose parent is not an array gets its property name
						// first; the root container has an empty stack and gets none.
						if (!_arrayIsUsed && _arrayStack.Count > 0 && _hideDataInMemoryStream)
							ObjectBinaryWriter.WritePropertyName(input, _reader.GetName());

						ObjectBinaryWriter.WriteStartObject(input);
						_objectStackLevel++;

						// The parent's array flag is pushed here and restored by the matching end
						// token.
						_arrayStack.Push(_arrayIsUsed);
						_arrayIsUsed = false;
						break;

					case ObjectReaderToken.StartArray:
						if (!_arrayIsUsed && _arrayStack.Count > 0 && _hideDataInMemoryStream)
							ObjectBinaryWriter.WritePropertyName(input, _reader.GetName());

						ObjectBinaryWriter.WriteStartArray(input);
						_objectStackLevel++;

						_arrayStack.Push(_arrayIsUsed);
						_arrayIsUsed = true;
						break;

					case ObjectReaderToken.EndObject:
						ObjectBinaryWriter.WriteEndObject(input);
						_objectStackLevel--;
						// With an empty stack, an unmatched end token leaves the flag false
						// instead of throwing.
						_arrayIsUsed = _arrayStack.Count > 0 && _arrayStack.Pop();
						break;

					case ObjectReaderToken.EndArray:
						ObjectBinaryWriter.WriteEndArray(input);
						_objectStackLevel--;
						_arrayIsUsed = _arrayStack.Count > 0 && _arrayStack.Pop();
						break;

					case ObjectReaderToken.Null:
						if (!_arrayIsUsed && _hideDataInMemoryStream)
							ObjectBinaryWriter.WritePropertyName(input, _reader.GetName());

						ObjectBinaryWriter.WriteNull(input);
						break;

					case ObjectReaderToken.Value:
						// Array elements are written without names, and scalar values have no
						// root-level check.
						if (!_arrayIsUsed && _hideDataInMemoryStream)
							ObjectBinaryWriter.WritePropertyName(input, _reader.GetName());

						try
						{
							switch (_reader.Type)
							{
								case ObjectReaderFieldType.Boolean:
									ObjectBinaryWriter.WriteBoolean(input, _reader.GetBoolean());
									break;

								case ObjectReaderFieldType.Byte:
									ObjectBinaryWriter.WriteByte(input, _reader.GetByte());
									break;

								case ObjectReaderFieldType.Bytes:
									ObjectBinaryWriter.WriteBytes(input, _reader.GetBytes());
									break;

								case ObjectReaderFieldType.Date:
									ObjectBinaryWriter.WriteDate(input, _reader.GetDateTime());
									break;

								case ObjectReaderFieldType.DateTime:
									ObjectBinaryWriter.WriteDateTime(input, _reader.GetDateTime());
									break;

								case ObjectReaderFieldType.DateTimeOffset:
									ObjectBinaryWriter.WriteDateTimeOffset(input, _reader.GetDateTimeOffset());
									break;

								case ObjectReaderFieldType.TimeSpan:
									ObjectBinaryWriter.WriteTimeSpan(input, _reader.GetTimeSpan());
									break;

								case ObjectReaderFieldType.Decimal:
									ObjectBinaryWriter.WriteDecimal(input, _reader.GetDecimal());
									break;

								case ObjectReaderFieldType.Double:
									ObjectBinaryWriter.WriteDouble(input, _reader.GetDouble());
									break;

								case ObjectReaderFieldType.Float:
									ObjectBinaryWriter.WriteFloat(input, _reader.GetFloat());
									break;

								case ObjectReaderFieldType.Guid:
									ObjectBinaryWriter.WriteGuid(input, _reader.GetGuid());
									break;

								case ObjectReaderFieldType.Int16:
									ObjectBinaryWriter.WriteInt16(input, _reader.GetInt16());
									break;

								case ObjectReaderFieldType.Int32:
									ObjectBinaryWriter.WriteInt32(input, _reader.GetInt32());
									break;

								case ObjectReaderFieldType.Int64:
									ObjectBinaryWriter.WriteInt64(input, _reader.GetInt64());
									break;

								case ObjectReaderFieldType.String:
									ObjectBinaryWriter.WriteString(input, _reader.GetString());
									break;

								// Only the large-data header is written here; the set flag makes
								// the next loop pass call AddLargeField for the content.
								case ObjectReaderFieldType.LargeBlob:
									_largeDataFlagSet = true;
									ObjectBinaryWriter.BeginLargeData(input, true);
									break;

								case ObjectReaderFieldType.LargeText:
									_largeDataFlagSet = true;
									ObjectBinaryWriter.BeginLargeData(input, false);
									break;

								default:
									throw new InvalidOperationException(String.Format(SR.NotSupported_IncorectType, _reader.Type));
							}
						}
						catch(InvalidCastException ex)
						{
							// A cast failure in a getter is rethrown with the field type and name
							// for context.
							throw new Exception(String.Format(SR.Exception_IncorrectDataType, _reader.Type, _reader.GetName()), ex);
						}
						break;

					case ObjectReaderToken.None:
						break;
				}
			}

			// Filling the buffer returns true; only running out of data inside an open structure
			// or large field returns false.
			if (_dataFinished && (_objectStackLevel > 0 || _largeDataFlagSet))
				return false;

			return true;
		}

		private readonly IObjectReader _reader;
		private readonly Int32 _bufferSize;
		/// <summary>
		/// Current nesting depth: plus one for each start token, minus one for each end token.
		/// </summary>
		private Int32 _objectStackLevel;
		/// <summary>
		/// True when the innermost open container is an array, which suppresses property names.
		/// </summary>
		private Boolean _arrayIsUsed;
		private readonly Stack<Boolean> _arrayStack = new Stack<Boolean>();
		/// <summary>
		/// Reusable 8192-byte blob read buffer, allocated on first use.
		/// </summary>
		private Byte[] _largeFieldBlock;
		/// <summary>
		/// Set while a large field still has unread content; it persists between blocks.
		/// </summary>
		private Boolean _largeDataFlagSet;
		private Boolean _hideNextToken;
		private Boolean _dataFinished;
		private readonly Boolean _hideDataInMemoryStream;

		MemoryStream _blockSendingStream;

		/// <summary>
		/// Becomes false only after a reader read returns false.
		/// </summary>
		public Boolean HasData()
		{
			return !_dataFinished;
		}

		Boolean RequireRead()
		{
			if (_hideNextToken)
				return true;

			_hideNextToken = true;
			return _reader.ReadAsync().Result;
		}

		/// <summary>
		/// Reserves five header bytes, then appends 8192-unit pieces until the stream passes the
		/// buffer size plus those five bytes, or a short piece marks the end. It then rewinds and
		/// fills in the header. Example: buffer 20000 at position 0 for a blob gives 5, 8197,
		/// 16389, 24581, so the field stays open and BlockLargeData records length 24576.
		/// </summary>
		async Task AddLargeField(MemoryStream ms, Boolean isBlob)
		{
			Int64 beforePosition = ms.Position;
			ms.Position += 5;// reserve for type and length

			if (!isBlob)
			{
				while (ms.Position < _bufferSize + 5)
				{
					String strBlock = await _reader.GetTextAsync(8192).ConfigureAwait(false);

					if (strBlock != null)
					{
						var bytes = Encoding.UTF8.GetBytes(strBlock);
						ms.Write(bytes, 0, bytes.Length);
					}

					// Text length is counted in characters, while the UTF-8 bytes written can be
					// more.
					if (strBlock == null || strBlock.Length < 8192)
					{
						_largeDataFlagSet = false;
						break;
					}
				}
			}
			else
			{
				if (_largeFieldBlock == null)
					_largeFieldBlock = new Byte[8192];

				while (ms.Position < _bufferSize + 5)
				{
					Int32 read = await _reader.GetBlobAsync(_largeFieldBlock, 0, 8192).ConfigureAwait(false);
					ms.Write(_largeFieldBlock, 0, read);

					if (read < 8192)
					{
						_largeDataFlagSet = false;
						break;
					}
				}
			}

			// When nothing was appended, the reserved bytes are dropped and an empty marker is
			// written instead.
			if (ms.Position == beforePosition + 5)
			{
				ms.SetLength(beforePosition);
				ObjectBinaryWriter.EmptyLargeData(ms);
			}
			else
			{
				Int32 length = (Int32)(ms.Position - beforePosition - 5);
				Int64 endPosition = ms.Position;

				ms.Position = beforePosition;

				// The block header says more pieces follow; the end header closes the field.
				if (_largeDataFlagSet)
					ObjectBinaryWriter.BlockLargeData(ms, length);
				else
					ObjectBinaryWriter.EndLargeData(ms, length);

				// Restoring the end position keeps later writes after the content rather than over
				// it.
				ms.Position = endPosition;
			}
		}
	}
}
