/*
 * Turns a sequence of byte-stream batches into a forward-only token reader for arrays, objects,
 * property names, nulls and typed values. ReadAsync reads one tag byte per call and sets Token,
 * Type and Depth, loading the next batch when the current stream runs out. The typed getters then
 * read the value's payload. If a value is left unread, the next read skips its payload first. When
 * a schema is set, a stack of frames tracks which schema field each value fills. Blob and Text
 * values arrive as chunked blocks that may span batches and are pulled through GetBlobAsync or
 * GetTextAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Text;
using System.Threading.Tasks;
using Devart.Obreza.Providers.Properties;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// All multi-byte integers in the format are little-endian. Every getter first sets Token to
	/// None, which marks the pending value as consumed.
	/// </summary>
	public class ObjectBinaryReader : IObjectReader, IDisposable
	{
		/// <summary>
		/// One frame exists per open array or object while a schema is set. currentSchema is the
		/// field list being walked and fieldIndex is the next slot to fill. isArray marks a frame
		/// opened by an array, so objects inside it reuse its schema.
		/// </summary>
		private struct ReaderFrame
		{
			public ObjectReaderField currentField;
			public ObjectReaderSchema currentSchema;
			public bool isArray;
			public int fieldIndex;
		}

		/// <summary>
		/// Supplies the next batch stream. A null result means there are no more batches.
		/// </summary>
		private Func<Task<Stream>> mLoadBatchData;
		/// <summary>
		/// Besides reporting the current token, a value of Value means the payload is still unread
		/// in the stream. ReadInternal uses that to skip the payload before reading the next tag.
		/// </summary>
		private ObjectReaderToken mToken;
		private ObjectReaderFieldType mType;
		private Stream mData;
		/// <summary>
		/// True until the first ReadAsync pulls the first batch, so the constructors do no I/O.
		/// </summary>
		private bool mShouldLoadData;
		private ObjectReaderSchema mSchema;
		/// <summary>
		/// Set by PropertyName tags and returned by GetName only when no schema is set. It is not
		/// cleared between tokens.
		/// </summary>
		private string mPropertyName;
		private int mDepth;
		/// <summary>
		/// Cached decode buffers shared by every string read (up to 8000 bytes) and every text
		/// chunk (up to 102400 bytes).
		/// </summary>
		private byte[] mReadStringBuf;
		private byte[] mReadBlobBuf;
		/// <summary>
		/// mInLargeData stays true from a Blob or Text tag until an end or empty block marker.
		/// mLargeDataSize counts the bytes left in the current block.
		/// </summary>
		private bool mInLargeData;
		private int mLargeDataSize;

		/// <summary>
		/// Scratch arrays reused by every Decimal and Guid read, so those reads allocate nothing
		/// here.
		/// </summary>
		private readonly int[] ArrayDecimalBits = new int[4];
		private readonly byte[] ArrayToGuid = new byte[16];
		private readonly Stack<ReaderFrame> mInfoStack = new Stack<ReaderFrame>();
		private ReaderFrame mInfo;
		private readonly Action mDisposeAction;
		private readonly bool mDisposeStream;
		/// <summary>
		/// Null until SetRootType supplies a value. RootType reports Array while it is unset.
		/// </summary>
		private ObjectReaderType? mRootType;
		private ObjectReaderProperties mProperties;

		/// <summary>
		/// The loader is first called on the first ReadAsync, then again each time the current
		/// batch is exhausted.
		/// </summary>
		public ObjectBinaryReader(Func<Task<Stream>> loadBatchData, Action disposeAction, bool disposeStream = true)
		{
			mLoadBatchData = loadBatchData;
			mShouldLoadData = true;
			mDisposeAction = disposeAction;
			mDisposeStream = disposeStream;
		}

		public ObjectBinaryReader(Stream data, Action disposeAction, bool disposeStream = true)
		{
			Stream data1 = data;
			// loaded lives in the closure, so it persists across every call of the delegate.
			bool loaded = false;
			mShouldLoadData = true;
			mDisposeAction = disposeAction;
			mDisposeStream = disposeStream;
			// The one stream is the only batch: read from its start, then handed on while it has data;
			// once read through (or closed) there is no next batch.
			mLoadBatchData = () =>
				{
					if (!loaded)
					{
						loaded = true;
						if (data1 != null)
							data1.Position = 0;
						return Task.FromResult(data1);
					}
					return Task.FromResult(data1 != null && data1.CanRead && data1.Position < data1.Length ? data1 : null);
				};
		}

		/// <summary>
		/// The array is wrapped in a MemoryStream and handled as a single batch, with stream
		/// disposal left at its default of true.
		/// </summary>
		public ObjectBinaryReader(byte[] data, Action disposeAction)
			:this(new MemoryStream(data), disposeAction)
		{
		}

		public ObjectReaderToken Token => this.mToken;

		public ObjectReaderType RootType
		{
			get
			{
				if (!this.mRootType.HasValue)
					return ObjectReaderType.Array;
				return this.mRootType.Value;
			}
		}

		public ObjectReaderFieldType Type => this.mType;

		/// <summary>
		/// Reports 0 whenever no stream is current, for example before the first read or after the
		/// loader has returned null.
		/// </summary>
		public int Depth
		{
			get
			{
				if (mData == null)
					return 0;
				return mDepth;
			}
		}

		public ObjectReaderSchema Schema => this.mSchema;

		public ObjectReaderProperties Properties => this.mProperties;

		private void ApplyProperties(ObjectReaderProperties properties)
		{
			mProperties = properties;
		}

		/// <summary>
		/// Returns false only when the current stream has no more bytes. A value tag only sets Type
		/// and Token and leaves the payload in place for a getter.
		/// </summary>
		private async Task<bool> ReadInternal()
		{
			if (mData == null || mData.Position >= mData.Length)
				return false;
			if (this.mToken == ObjectReaderToken.Value)
			{
				// The payload bytes sit between this tag and the next one. Without skipping them,
				// the next tag would be read from inside the payload.
				await SkipValueFromCurrentPosition().ConfigureAwait(false);
				mToken = ObjectReaderToken.None;
				if (mData.Position >= mData.Length)
					return false;
			}

			// The single byte read here is the tag that selects which case runs below.
			ObjectBinaryTokenType tokenType = (ObjectBinaryTokenType)(byte)mData.ReadByte();
			switch (tokenType)
			{
				// StartElement runs before Depth is raised, so schema frames are set up while
				// Depth still shows the enclosing level.
				case ObjectBinaryTokenType.StartArray:
					mToken = ObjectReaderToken.ArrayStart;
					mType = ObjectReaderFieldType.Array;
					StartElement(ObjectReaderToken.ArrayStart);
					mDepth++;
					return true;
				case ObjectBinaryTokenType.EndArray:
					mToken = ObjectReaderToken.ArrayEnd;
					mType = ObjectReaderFieldType.None;
					mDepth--;
					EndElement();
					return true;
				case ObjectBinaryTokenType.StartObject:
					mToken = ObjectReaderToken.ObjectStart;
					mType = ObjectReaderFieldType.Object;
					StartElement(ObjectReaderToken.ObjectStart);
					mDepth++;
					return true;
				case ObjectBinaryTokenType.EndObject:
					mToken = ObjectReaderToken.ObjectEnd;
					mType = ObjectReaderFieldType.None;
					mDepth--;
					EndElement();
					return true;
				// A name is a length-prefixed string followed directly by its value's tag.
				// Recursing means one Read returns that value or start token with the name already
				// set.
				case ObjectBinaryTokenType.PropertyName:
					mPropertyName = ReadString();
					return await ReadInternal().ConfigureAwait(false);
				case ObjectBinaryTokenType.Null:
					// Even a null fills a schema slot, so the following fields stay aligned.
					SelectCurrentField();
					mToken = ObjectReaderToken.Null;
					mType = ObjectReaderFieldType.None;
					return true;
				case ObjectBinaryTokenType.Boolean:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Boolean;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Int16:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Int16;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Int32:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Int32;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Int64:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Int64;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Date:
					mType = ObjectReaderFieldType.Date;
					mToken = ObjectReaderToken.Value;
					SelectCurrentField();
					return true;
				case ObjectBinaryTokenType.DateTime:
					SelectCurrentField();
					// With a schema, the declared type of the selected field replaces DateTime.
					// For example, a field declared as Date is reported with Type Date. The field
					// is looked up by its Index in currentSchema.Fields.
					mType = mSchema != null && mInfo.currentSchema != null && mInfo.currentField != null
						? mInfo.currentSchema.Fields[mInfo.currentField.Index].Type
						: ObjectReaderFieldType.DateTime;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.DateTimeOffset:
					SelectCurrentField();
					mType = ObjectReaderFieldType.DateTimeOffset;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.TimeSpan:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Time;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Float:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Float;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Double:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Double;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Decimal:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Decimal;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Guid:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Guid;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Byte:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Byte;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.String:
					SelectCurrentField();
					mType = ObjectReaderFieldType.String;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Binary:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Bytes;
					mToken = ObjectReaderToken.Value;
					return true;
				case ObjectBinaryTokenType.Blob:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Blob;
					mToken = ObjectReaderToken.Value;
					// The content does not follow inline. It arrives as blocks read by
					// GetBlobAsync, or by SkipValueFromCurrentPosition if the caller never reads
					// it.
					mInLargeData = true;
					mLargeDataSize = 0;
					return true;
				case ObjectBinaryTokenType.Text:
					SelectCurrentField();
					mType = ObjectReaderFieldType.Text;
					mToken = ObjectReaderToken.Value;
					mInLargeData = true;
					mLargeDataSize = 0;
					return true;
				default:
					// Any tag byte not handled above, including a block marker met at this point,
					// makes the data invalid.
					throw new FormatException(string.Format(Resources.InvalidBinaryData, tokenType));
			}
		}

		public bool Read()
		{
			// Blocks the calling thread until the asynchronous read completes.
			return this.ReadAsync().Result;
		}

		/// <summary>
		/// When the current batch ends, the stream is closed if owned, the next batch is loaded,
		/// and its first token is read. Only one batch switch happens per call, so an empty next
		/// batch ends reading.
		/// </summary>
		public async Task<bool> ReadAsync(CancellationToken cancellationToken = new CancellationToken())
		{
			if (mShouldLoadData)
			{
				mData = await mLoadBatchData().ConfigureAwait(false);
				mShouldLoadData = false;
			}
			if (mData == null)
			{
				// This branch covers the case where the loader gave nothing at all, so there is no
				// token to report.
				mToken = ObjectReaderToken.None;
				mType = ObjectReaderFieldType.None;
				return false;
			}

			if (!await ReadInternal().ConfigureAwait(false))
			{
				// The stream is closed before its reference is replaced, because afterwards it
				// would be unreachable from here.
				if (mDisposeStream)
					mData?.Close();

				mData = await mLoadBatchData().ConfigureAwait(false);

				// If the loader returned null, ReadInternal sees mData as null and returns false,
				// which ends the sequence.
				if (!await ReadInternal().ConfigureAwait(false))
					return false;
			}

			return true;
		}

		public string GetName()
		{
			// In schema mode the name comes from the schema field, and property-name tags are read
			// but ignored.
			if (mSchema != null)
				return mInfo.currentField?.Name;
			return mPropertyName;
		}

		public ObjectReaderField GetField()
		{
			if (mSchema != null)
				return mInfo.currentField;
			return null;
		}

		private int AvailableRead()
		{
			if (mData == null)
				return 0;
			// Counts only bytes left in the current batch. The length checks in the getters
			// therefore never look into later batches.
			return (int)(mData.Length - mData.Position);
		}

		// doesn't have a locking mechanism, so a different buffer should be used according to the next line calling
		private byte[] GetStringBuffer(int count)
		{
			if (count > 8000)
				return new byte[count];
			if (mReadStringBuf == null)
				mReadStringBuf = new byte[8000];
			return mReadStringBuf;
		}

		/// <summary>
		/// Same scheme as GetStringBuffer, with a 102400-byte shared buffer.
		/// </summary>
		private byte[] GetBlobBuffer(int count)
		{
			if (count > 102400)
				return new byte[count];
			if (mReadBlobBuf == null)
				mReadBlobBuf = new byte[102400];
			return mReadBlobBuf;
		}

		public Boolean GetBoolean()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.Boolean)
			{
				if (AvailableRead() < 1)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				// Any nonzero byte reads as true.
				return mData.ReadByte() > 0;
			}

			// On a type mismatch the payload is skipped before throwing, so the stream stays
			// positioned at the next tag.
			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		/// <summary>
		/// Other numeric types are widened through their own getters. Each getter dispatches on
		/// Type, so the GetInt32 call made for an Int16 value goes on to GetInt16 and reads 2
		/// bytes.
		/// </summary>
		public decimal GetDecimal()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.Byte)
				return Convert.ToDecimal(GetByte());

			if (Type == ObjectReaderFieldType.Int16)
				return Convert.ToDecimal(GetInt32());

			if (Type == ObjectReaderFieldType.Int32)
				return Convert.ToDecimal(GetInt32());

			if (Type == ObjectReaderFieldType.Int64)
				return Convert.ToDecimal(GetInt64());

			if (Type == ObjectReaderFieldType.Float)
				return Convert.ToDecimal(GetFloat());

			if (Type == ObjectReaderFieldType.Double)
				return Convert.ToDecimal(GetDouble());

			if (Type == ObjectReaderFieldType.Decimal)
			{
				if (AvailableRead() < 16)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				// The four 32-bit words are read in the order the decimal(int[]) constructor takes
				// them: low, middle and high mantissa words, then the sign-and-scale word.
				this.ArrayDecimalBits[0] = ReadInt32();
				this.ArrayDecimalBits[1] = ReadInt32();
				this.ArrayDecimalBits[2] = ReadInt32();
				this.ArrayDecimalBits[3] = ReadInt32();

				return new decimal(this.ArrayDecimalBits);
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		public unsafe double GetDouble()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.Byte)
				return Convert.ToDouble(GetByte());

			if (Type == ObjectReaderFieldType.Int16)
				return Convert.ToDouble(GetInt32());

			if (Type == ObjectReaderFieldType.Int32)
				return Convert.ToDouble(GetInt32());

			if (Type == ObjectReaderFieldType.Int64)
				return Convert.ToDouble(GetInt64());

			if (Type == ObjectReaderFieldType.Float)
				return Convert.ToDouble(GetFloat());

			if (Type == ObjectReaderFieldType.Decimal)
				return Convert.ToDouble(GetDecimal());

			if (Type == ObjectReaderFieldType.Double)
			{
				if (AvailableRead() < 8)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				// The 8 bytes are read as an Int64 and their bits reinterpreted as an IEEE double,
				// with no numeric conversion.
				var value = ReadInt64();
				return *(double*)&value;
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		public unsafe float GetFloat()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.Byte)
				return Convert.ToSingle(GetByte());

			if (Type == ObjectReaderFieldType.Int16)
				return Convert.ToSingle(GetInt32());

			if (Type == ObjectReaderFieldType.Int32)
				return Convert.ToSingle(GetInt32());

			if (Type == ObjectReaderFieldType.Int64)
				return Convert.ToSingle(GetInt64());

			if (Type == ObjectReaderFieldType.Double)
				return Convert.ToSingle(GetDouble());

			if (Type == ObjectReaderFieldType.Decimal)
				return Convert.ToSingle(GetDecimal());

			if (Type == ObjectReaderFieldType.Float)
			{
				if (AvailableRead() < 4)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				var value = ReadInt32();
				// The same bit reinterpretation as GetDouble, using 4 bytes for a float.
				return *(float*)&value;
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		public Guid GetGuid()
		{
			mToken = ObjectReaderToken.None;

			// A String value must parse as a Guid, and a Bytes value must be exactly 16 bytes
			// long, or the Guid constructor throws.
			if (Type == ObjectReaderFieldType.String)
				return new Guid(GetString());

			if (Type == ObjectReaderFieldType.Bytes)
				return new Guid(GetBytes());

			if (Type == ObjectReaderFieldType.Guid)
			{
				if (AvailableRead() < 16)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				mData.Read(ArrayToGuid, 0, 16);
				return new Guid(ArrayToGuid);
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		/// <summary>
		/// Narrowing goes through Convert, which throws OverflowException for out-of-range values,
		/// for example an Int32 value of 40000.
		/// </summary>
		public short GetInt16()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.Byte)
				return Convert.ToInt16(GetByte());

			if (Type == ObjectReaderFieldType.Int32)
				return Convert.ToInt16(GetInt32());

			if (Type == ObjectReaderFieldType.Int64)
				return Convert.ToInt16(GetInt64());

			if (Type == ObjectReaderFieldType.Int16)
			{
				if (AvailableRead() < 2)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				// Little-endian: the bytes 0x34 0x12 give 0x1234, which is 4660.
				return (short)(mData.ReadByte() | mData.ReadByte() << 8);
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		public int GetInt32()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.Byte)
				return Convert.ToInt32(GetByte());

			if (Type == ObjectReaderFieldType.Int16)
				return Convert.ToInt32(GetInt16());

			if (Type == ObjectReaderFieldType.Int64)
				return Convert.ToInt32(GetInt64());

			// ReadInt32 performs its own 4-byte length check.
			if (Type == ObjectReaderFieldType.Int32)
				return ReadInt32();

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		public Int64 GetInt64()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.Byte)
				return Convert.ToInt64(GetByte());

			if (Type == ObjectReaderFieldType.Int16)
				return Convert.ToInt64(GetInt32());

			if (Type == ObjectReaderFieldType.Int32)
				return Convert.ToInt64(GetInt32());

			if (Type == ObjectReaderFieldType.Int64)
				return ReadInt64();

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		/// <summary>
		/// Narrowing through Convert throws OverflowException outside 0..255, for example an Int32
		/// value of 300.
		/// </summary>
		public Byte GetByte()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.Int16)
				return Convert.ToByte(GetInt16());

			if (Type == ObjectReaderFieldType.Int32)
				return Convert.ToByte(GetInt32());

			if (Type == ObjectReaderFieldType.Int64)
				return Convert.ToByte(GetInt64());

			if (Type == ObjectReaderFieldType.Byte)
			{
				if (AvailableRead() < 1)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				return (Byte)mData.ReadByte();
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		public Byte[] GetBytes()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.Bytes)
			{
				if (AvailableRead() < 4)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				// The payload is a 32-bit length followed by that many bytes. A length of 0 gives
				// an empty array, and a negative length or one longer than the rest of the batch
				// throws.
				int count = ReadInt32();
				if (count < 0)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));
				if (AvailableRead() < count)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				Byte[] res = new Byte[count];
				mData.Read(res, 0, count);
				return res;
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		public String GetString()
		{
			mToken = ObjectReaderToken.None;

			// Non-string values are read with their own getters and formatted by Convert.ToString.
			if (Type == ObjectReaderFieldType.Byte)
				return Convert.ToString(GetByte());

			if (Type == ObjectReaderFieldType.Int16)
				return Convert.ToString(GetInt32());

			if (Type == ObjectReaderFieldType.Int32)
				return Convert.ToString(GetInt32());

			if (Type == ObjectReaderFieldType.Int64)
				return Convert.ToString(GetInt64());

			if (Type == ObjectReaderFieldType.Float)
				return Convert.ToString(GetFloat());

			if (Type == ObjectReaderFieldType.Double)
				return Convert.ToString(GetDouble());

			if (Type == ObjectReaderFieldType.Decimal)
				return Convert.ToString(GetDecimal());

			if (Type == ObjectReaderFieldType.Date || Type == ObjectReaderFieldType.DateTime)
				return Convert.ToString(GetDateTime());

			if (Type == ObjectReaderFieldType.DateTimeOffset)
				return Convert.ToString(GetDateTimeOffset());

			if (Type == ObjectReaderFieldType.Time)
				return Convert.ToString(GetTimeSpan());

			if (Type == ObjectReaderFieldType.Guid)
				return Convert.ToString(GetGuid());

			if (Type == ObjectReaderFieldType.Boolean)
				return Convert.ToString(GetBoolean());

			if (Type == ObjectReaderFieldType.String)
			{
				if (AvailableRead() < 4)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				int count = ReadInt32();
				if (count < 0)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));
				if (AvailableRead() < count)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				// The string shares the cached buffer, and the bytes are decoded as UTF-8 before
				// any other read can reuse it.
				var buf = GetStringBuffer(count);
				// at the moment buf, where string is saved, is no longer used, so it can be changed
				mData.Read(buf, 0, count);

				return Encoding.UTF8.GetString(buf, 0, count);
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		/// <summary>
		/// Copies up to length bytes of the pending Blob into buffer at offset and returns how many
		/// were copied. It returns 0 when no Blob data is pending. Each block is a marker byte,
		/// then a 32-bit size, then that many bytes. An EndLargeData marker still carries a size
		/// and data, while an EmptyLargeData marker ends the value with no size.
		/// </summary>
		public async Task<int> GetBlobAsync(byte[] buffer, int offset, int length)
		{
			if (!mInLargeData && mLargeDataSize == 0)
				return 0;

			// When the current block is used up, the next block header must be read before any
			// data.
			if (mLargeDataSize == 0)
			{
				if (mData.Position >= mData.Length)
				{
					if (mDisposeStream)
						mData?.Close();

					mData = await mLoadBatchData().ConfigureAwait(false);
				}

				if (mData == null)
					return 0;

				var tokenType = (ObjectBinaryTokenType)(byte)this.mData.ReadByte();
				// Only the three block markers are valid here. Any other byte means the stream is
				// not at a block boundary.
				if (tokenType != ObjectBinaryTokenType.BlockLargeData && tokenType != ObjectBinaryTokenType.EndLargeData && tokenType != ObjectBinaryTokenType.EmptyLargeData)
					throw new FormatException(Resources.InvalidBinaryData);
				if (tokenType == ObjectBinaryTokenType.EndLargeData || tokenType == ObjectBinaryTokenType.EmptyLargeData)
				{
					mInLargeData = false;
					if (tokenType == ObjectBinaryTokenType.EmptyLargeData)
					{
						mToken = ObjectReaderToken.None;
						return 0;
					}
				}
				mLargeDataSize = ReadInt32();
			}

			int result = 0;
			// If 300 bytes remain in the block and length is 100, this copies 100 and leaves 200
			// for the next call. Afterwards either length or mLargeDataSize is 0, so the loop
			// below only starts on an exhausted block.
			int readLength = Math.Min(mLargeDataSize, length);

			mData.Read(buffer, offset, readLength);

			offset += readLength;
			length -= readLength;
			mLargeDataSize -= readLength;
			result += readLength;

			// Before each further block header, the loader is called for the next batch. With the
			// single-stream constructor, it hands back the same stream while unread bytes remain.
			while (length > 0 && mInLargeData)
			{
				// The stream is closed only if it was fully read, but the reference is replaced
				// either way.
				if (mDisposeStream && mData.Position >= mData.Length)
					mData?.Close();
				mData = await mLoadBatchData().ConfigureAwait(false);
				if (mData == null)
					break;
				var tokenType = (ObjectBinaryTokenType)(byte)this.mData.ReadByte();
				if (tokenType != ObjectBinaryTokenType.BlockLargeData && tokenType != ObjectBinaryTokenType.EndLargeData && tokenType != ObjectBinaryTokenType.EmptyLargeData)
					throw new FormatException(Resources.InvalidBinaryData);
				if (tokenType == ObjectBinaryTokenType.EndLargeData || tokenType == ObjectBinaryTokenType.EmptyLargeData)
				{
					mInLargeData = false;
					if (tokenType == ObjectBinaryTokenType.EmptyLargeData)
					{
						mToken = ObjectReaderToken.None;
						return result;
					}
				}
				mLargeDataSize = ReadInt32();

				readLength = Math.Min(mLargeDataSize, length);

				mData.Read(buffer, offset, readLength);

				offset += readLength;
				length -= readLength;
				mLargeDataSize -= readLength;
				result += readLength;
			}
			// Once the final block is drained, Token is set to None so the next read does not try
			// to skip the value again.
			if (!mInLargeData && mLargeDataSize == 0)
				mToken = ObjectReaderToken.None;

			return result;
		}

		public int GetBlob(byte[] buffer, int offset, int length)
		{
			return GetBlobAsync(buffer, offset, length).Result;
		}

		/// <summary>
		/// A DateTimeOffset value is converted to its UTC DateTime. Date and DateTime payloads are
		/// the 8-byte DateTime.ToBinary form, which keeps the Kind.
		/// </summary>
		public DateTime GetDateTime()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.DateTimeOffset)
				return GetDateTimeOffset().UtcDateTime;

			if (Type == ObjectReaderFieldType.Date || Type == ObjectReaderFieldType.DateTime)
			{
				if (AvailableRead() < 8)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				return DateTime.FromBinary(ReadInt64());
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		public DateTimeOffset GetDateTimeOffset()
		{
			mToken = ObjectReaderToken.None;

			if (Type == ObjectReaderFieldType.DateTime || Type == ObjectReaderFieldType.Date)
				return new DateTimeOffset(GetDateTime());

			if (Type == ObjectReaderFieldType.DateTimeOffset)
			{
				if (AvailableRead() < 16)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				// The payload is the ticks of the clock time, then the ticks of the offset, 16
				// bytes in total.
				return new DateTimeOffset(ReadInt64(), new TimeSpan(ReadInt64()));
			}

			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		public TimeSpan GetTimeSpan()
		{
			mToken = ObjectReaderToken.None;
			// A String value is parsed with TimeSpan.Parse. Date, DateTime and DateTimeOffset
			// values give their time of day.
			if (Type == ObjectReaderFieldType.String)
				return TimeSpan.Parse(GetString());

			if (Type == ObjectReaderFieldType.DateTime || Type == ObjectReaderFieldType.Date)
				return GetDateTime().TimeOfDay;

			if (Type == ObjectReaderFieldType.DateTimeOffset)
				return GetDateTimeOffset().TimeOfDay;

			if (Type == ObjectReaderFieldType.Time)
			{
				if (AvailableRead() < 8)
					throw new FormatException(string.Format(Resources.InvalidBinaryData));

				return new TimeSpan(ReadInt64());
			}

			SkipValue(Type);
			throw new FormatException(Resources.ValueNotA + Type.ToString() + Resources.ValueCantBe);
		}

		/// <summary>
		/// Reads up to length bytes of the pending Text through the same block protocol as
		/// GetBlobAsync and decodes them as UTF-8. Returns null when no Text data is pending, or
		/// when an empty marker arrives before any bytes are read.
		/// </summary>
		public async Task<string> GetTextAsync(int length)
		{
			if (!mInLargeData && mLargeDataSize == 0)
				return null;

			if (mLargeDataSize == 0)
			{
				if (mData == null || mData.Position >= mData.Length)
				{
					if (mDisposeStream)
						mData?.Close();

					mData = await mLoadBatchData().ConfigureAwait(false);
				}

				if (mData == null)
					return null;

				var tokenType = (ObjectBinaryTokenType)(byte)this.mData.ReadByte();
				if (tokenType != ObjectBinaryTokenType.BlockLargeData && tokenType != ObjectBinaryTokenType.EndLargeData && tokenType != ObjectBinaryTokenType.EmptyLargeData)
					throw new FormatException(Resources.InvalidBinaryData);
				if (tokenType == ObjectBinaryTokenType.EndLargeData || tokenType == ObjectBinaryTokenType.EmptyLargeData)
				{
					mInLargeData = false;
					if (tokenType == ObjectBinaryTokenType.EmptyLargeData)
					{
						mToken = ObjectReaderToken.None;
						return null;
					}
				}
				mLargeDataSize = ReadInt32();
			}

			// For length up to 102400 the shared blob buffer is used, so the returned string is
			// decoded before it can be overwritten.
			var buf = GetBlobBuffer(length);
			int offset = 0;
			int count = 0;
			int readLength = Math.Min(mLargeDataSize, length);

			mData.Read(buf, offset, readLength);

			offset += readLength;
			length -= readLength;
			mLargeDataSize -= readLength;
			count += readLength;

			while (length > 0 && mInLargeData)
			{
				if (mDisposeStream && mData.Position >= mData.Length)
					mData?.Close();
				mData = await mLoadBatchData().ConfigureAwait(false);
				if (mData == null)
					break;
				var tokenType = (ObjectBinaryTokenType)(byte)this.mData.ReadByte();
				if (tokenType != ObjectBinaryTokenType.BlockLargeData && tokenType != ObjectBinaryTokenType.EndLargeData && tokenType != ObjectBinaryTokenType.EmptyLargeData)
					throw new FormatException(Resources.InvalidBinaryData);
				if (tokenType == ObjectBinaryTokenType.EndLargeData || tokenType == ObjectBinaryTokenType.EmptyLargeData)
				{
					mInLargeData = false;
					if (tokenType == ObjectBinaryTokenType.EmptyLargeData)
					{
						mToken = ObjectReaderToken.None;
						// Bytes gathered from earlier blocks are still returned when an empty
						// marker ends the value partway through.
						return Encoding.UTF8.GetString(buf, 0, count);
					}
				}
				mLargeDataSize = ReadInt32();

				readLength = Math.Min(mLargeDataSize, length);
				mData.Read(buf, offset, readLength);

				offset += readLength;
				length -= readLength;
				mLargeDataSize -= readLength;
				count += readLength;
			}
			if (!mInLargeData && mLargeDataSize == 0)
				mToken = ObjectReaderToken.None;

			return Encoding.UTF8.GetString(buf, 0, count);
		}

		public string GetText(int blockSize)
		{
			return GetTextAsync(blockSize).Result;
		}

		public void SetSchema(ObjectReaderSchema value)
		{
			// An empty schema counts as no schema. The current frame's schema is updated too, so
			// the root level walks the new field list.
			mSchema = value == null || value.IsEmpty ? null : value;
			mInfo.currentSchema = this.mSchema;
		}

		public void SetProperties(ObjectReaderProperties properties)
		{
			ApplyProperties(properties);
		}

		public void SetRootType(ObjectReaderType? type)
		{
			// Once a root type is set it cannot change, so the first non-null value passed in
			// wins.
			if (!this.mRootType.HasValue)
				this.mRootType = type;
		}

		private int ReadInt32()
		{
			if (AvailableRead() < 4)
				throw new FormatException(string.Format(Resources.InvalidBinaryData));
			// Little-endian: the bytes 01 02 00 00 give 0x0201, which is 513.
			return mData.ReadByte() | mData.ReadByte() << 8 | mData.ReadByte() << 16 | mData.ReadByte() << 24;
		}

		private Int64 ReadInt64()
		{
			if (AvailableRead() < 8)
				throw new FormatException(string.Format(Resources.InvalidBinaryData));
			// The low word goes through uint, so a set top bit does not sign-extend into the high
			// 32 bits when the two halves are combined with OR.
			uint low = (uint)(mData.ReadByte() | mData.ReadByte() << 8 | mData.ReadByte() << 16 | mData.ReadByte() << 24);
			return ((Int64)(uint)(mData.ReadByte() | mData.ReadByte() << 8 | mData.ReadByte() << 16 | mData.ReadByte() << 24) << 32) | low;
		}

		/// <summary>
		/// Used for property names, in the same length-prefixed UTF-8 form as String values.
		/// </summary>
		private String ReadString()
		{
			if (AvailableRead() < 4)
				throw new FormatException(string.Format(Resources.InvalidBinaryData));
			int count = ReadInt32();
			if (count < 0)
				throw new FormatException(string.Format(Resources.InvalidBinaryData));
			if (AvailableRead() < count)
				throw new FormatException(string.Format(Resources.InvalidBinaryData));
			var buf = GetStringBuffer(count);
			// at the moment buf, where string is saved, is no longer used, so it can be changed
			mData.Read(buf, 0, count);
			return Encoding.UTF8.GetString(buf, 0, count);
		}

		/// <summary>
		/// Fixed-size and length-prefixed payloads are jumped over by SkipValue. Large values are
		/// drained block by block, because their size is unknown until the last block.
		/// </summary>
		private async Task SkipValueFromCurrentPosition()
		{
			switch (Type)
			{
				case ObjectReaderFieldType.String:
				case ObjectReaderFieldType.Boolean:
				case ObjectReaderFieldType.Byte:
				case ObjectReaderFieldType.Int16:
				case ObjectReaderFieldType.Int32:
				case ObjectReaderFieldType.Int64:
				case ObjectReaderFieldType.Date:
				case ObjectReaderFieldType.DateTime:
				case ObjectReaderFieldType.DateTimeOffset:
				case ObjectReaderFieldType.Time:
				case ObjectReaderFieldType.Bytes:
				case ObjectReaderFieldType.Decimal:
				case ObjectReaderFieldType.Double:
				case ObjectReaderFieldType.Float:
				case ObjectReaderFieldType.Guid:
					SkipValue(Type);
					break;

				case ObjectReaderFieldType.Blob:
					{
						// Passing 0 returns the cached 102400-byte buffer. Draining stops at the
						// first call that fills less than the whole buffer.
						byte[] buf = GetBlobBuffer(0);
						while (await GetBlobAsync(buf, 0, buf.Length).ConfigureAwait(false) == buf.Length)
						{ }
					}
					break;

				case ObjectReaderFieldType.Text:
					// GetTextAsync returns null once the final block has been consumed, which ends
					// this loop.
					while (await GetTextAsync(8000).ConfigureAwait(false) != null)
					{ }
					break;

				default:
					// Types with no payload to skip, such as None, reach this point and throw.
					throw new FormatException(string.Format(Resources.ReadMethoNotSupportedValueType, Type));
			}
		}

		/// <summary>
		/// The offsets here match the bytes the getters read, for example 16 for a Decimal as four
		/// Int32 words. Blob, Text and any other unlisted type leave the position unchanged.
		/// </summary>
		private void SkipValue(ObjectReaderFieldType type)
		{
			switch (type)
			{
				case ObjectReaderFieldType.Boolean:
				case ObjectReaderFieldType.Byte:
					this.mData.Position += 1;
					break;

				case ObjectReaderFieldType.Int16:
					this.mData.Position += 2;
					break;

				case ObjectReaderFieldType.Int32:
				case ObjectReaderFieldType.Float:
					this.mData.Position += 4;
					break;

				case ObjectReaderFieldType.Int64:
				case ObjectReaderFieldType.Date:
				case ObjectReaderFieldType.DateTime:
				case ObjectReaderFieldType.Time:
				case ObjectReaderFieldType.Double:
					this.mData.Position += 8;
					break;

				case ObjectReaderFieldType.DateTimeOffset:
				case ObjectReaderFieldType.Decimal:
				case ObjectReaderFieldType.Guid:
					this.mData.Position += 16;
					break;

				case ObjectReaderFieldType.String:
				case ObjectReaderFieldType.Bytes:
					// The 32-bit length prefix is read first, then the position jumps past that
					// many bytes.
					int size = ReadInt32();
					this.mData.Position += size;
					break;
			}
		}

		/// <summary>
		/// Keeps the frame stack in step with the nesting, but only in schema mode. The current
		/// frame is always pushed so EndElement can restore it.
		/// </summary>
		private void StartElement(ObjectReaderToken token)
		{
			if (mSchema == null)
				return;

			if (token == ObjectReaderToken.ArrayStart)
			{
				if (mInfoStack.Count > 0)
				{
					// A nested array fills a field of the enclosing schema and walks that field's
					// Nested schema. Its objects then reuse that schema.
					SelectCurrentField();
					if (mInfo.currentField.Nested == null)
						throw new InvalidOperationException(Resources.InvalidSchemaArrayNestedSchemaIsNull);
					mInfoStack.Push(mInfo);
					mInfo = new ReaderFrame { currentField = mInfo.currentField, currentSchema = mInfo.currentField.Nested, isArray = true };
				}
				else
				{
					mInfoStack.Push(mInfo);
					// The root array walks the top-level schema, with isArray set so every element
					// object restarts at field 0.
					mInfo = new ReaderFrame { currentField = null, currentSchema = mSchema, isArray = token == ObjectReaderToken.ArrayStart };
				}
			}
			else if (token == ObjectReaderToken.ObjectStart)
			{
				// An object that is a field of an object takes a slot and descends into its nested
				// schema. An object inside an array, or at the root, keeps the current schema with
				// fieldIndex back at 0.
				if (!mInfo.isArray && mInfoStack.Count > 0)
				{
					SelectCurrentField();
					if (mInfo.currentField.Nested == null || mInfo.currentField.Nested.IsEmpty)
						throw new InvalidOperationException(Resources.InvalidSchemaArrayNestedSchemaIsNull);
					mInfoStack.Push(mInfo);
					mInfo = new ReaderFrame { currentField = mInfo.currentField, currentSchema = mInfo.currentField.Nested };
				}
				else
				{
					mInfoStack.Push(mInfo);
					mInfo = new ReaderFrame { currentField = mInfo.currentField, currentSchema = mInfo.currentSchema, isArray = false };
				}
			}
		}

		private void EndElement()
		{
			if (mSchema == null)
				return;

			if (mInfoStack.Count > 0)
			{
				// Popping restores the parent frame with its fieldIndex, so the next sibling value
				// fills the following field.
				mInfo = mInfoStack.Pop();
			}
		}

		/// <summary>
		/// Selects the schema field that the next value fills. It throws when a value arrives after
		/// every field has been used.
		/// </summary>
		private void SelectCurrentField()
		{
			if (mSchema == null)
				return;

			if (mInfo.fieldIndex >= mInfo.currentSchema.Fields.Count)
				throw new InvalidOperationException(Resources.InvalidSchemaMoreFieldsExpected);

			mInfo.currentField = mInfo.currentSchema.Fields[mInfo.fieldIndex];
			// The next slot follows the field's own Index, not its list position. For example,
			// taking a field whose Index is 3 makes slot 4 next.
			mInfo.fieldIndex = mInfo.currentField.Index + 1;
		}

		public void Dispose()
		{
			// The dispose action runs first. The finally block still disposes an owned stream and
			// drops both references if that action throws.
			try
			{
				this.mDisposeAction?.Invoke();
			}
			finally
			{
				if (this.mDisposeStream)
					this.mData?.Dispose();
				this.mData = null;
				this.mLoadBatchData = null;
			}
		}
	}
}
