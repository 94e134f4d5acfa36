/*
 * Splits one source reader, whose root is an array of objects, into consecutive batches, each
 * exposed as its own array of at most the given number of objects. Each MoveNext call runs
 * ReadBatchAsync, which positions the source at the next object and arms the inner reader. The
 * inner reader's reads then emit a synthetic ArrayStart and pass the source's tokens through.
 * After enough top-level objects, they emit a synthetic ArrayEnd. Value getters forward straight
 * to the source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	public class BatchSplitter
	{
		/// <summary>
		/// The same inner reader is returned by Current for every batch, so its state carries from
		/// one batch to the next.
		/// </summary>
		private readonly InnerReader _innerReader;

		public BatchSplitter(IObjectReader reader, int batchSize = 1)
		{
			_innerReader = new InnerReader(reader, batchSize);
		}

		public IObjectReader Current
		{
			get { return _innerReader; }
		}

		/// <summary>
		/// Uses a token that cannot be cancelled. Both MoveNext forms return false once the
		/// source's root array or its data runs out.
		/// </summary>
		public Task<bool> MoveNext()
		{
			return _innerReader.ReadBatchAsync(new CancellationToken());
		}

		public async Task<bool> MoveNextAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return await _innerReader.ReadBatchAsync(cancellationToken).ConfigureAwait(false);
		}

		private sealed class InnerReader : IObjectReader
		{
			private readonly IObjectReader _reader;
			/// <summary>
			/// Set by the synthetic ArrayStart so the next read replays the source token that
			/// ReadBatchAsync already advanced to.
			/// </summary>
			private bool _moveNext;
			private bool _arrayStart;
			/// <summary>
			/// Top-level objects finished in the current batch; ReadBatchAsync resets it to zero.
			/// </summary>
			private int _readObjectCount;
			private readonly int _batchSize;
			/// <summary>
			/// Set when a source read fails or is cancelled, and never cleared, so later batches
			/// all report false.
			/// </summary>
			private bool _endOfBatch;
			/// <summary>
			/// What this reader reports; it differs from the source's token at the synthetic
			/// ArrayStart and ArrayEnd.
			/// </summary>
			private ObjectReaderToken _token;
			private ObjectReaderFieldType _type;

			public InnerReader(IObjectReader reader, int batchSize)
			{
				_reader = reader;
				_batchSize = batchSize;
				_readObjectCount = 0;
			}

			public ObjectReaderType RootType
			{
				get { return _reader.RootType; }
			}

			public ObjectReaderSchema Schema
			{
				get
				{
					if (_reader != null)
						return _reader.Schema;
					return null;
				}
			}

			public ObjectReaderProperties Properties
			{
				get { return _reader.Properties; }
			}

			public ObjectReaderToken Token
			{
				get { return _token; }
			}

			public ObjectReaderFieldType Type
			{
				get { return _type; }
			}

			public int Depth
			{
				get
				{
					// At a synthetic ArrayEnd the source still sits on a depth-1 ObjectEnd, so 0
					// is reported as for a closing root array.
					if (Token == ObjectReaderToken.ArrayEnd && _readObjectCount >= _batchSize)
						return 0;

					if (_reader != null)
						return _reader.Depth;

					return 0;
				}
			}

			public string GetName()
			{
				return _reader.GetName();
			}

			public ObjectReaderField GetField()
			{
				return _reader.GetField();
			}

			public string GetString()
			{
				return _reader.GetString();
			}

			public short GetInt16()
			{
				return _reader.GetInt16();
			}

			public int GetInt32()
			{
				return _reader.GetInt32();
			}

			public long GetInt64()
			{
				return _reader.GetInt64();
			}

			public bool GetBoolean()
			{
				return _reader.GetBoolean();
			}

			public DateTime GetDateTime()
			{
				return _reader.GetDateTime();
			}

			public byte GetByte()
			{
				return _reader.GetByte();
			}

			public byte[] GetBytes()
			{
				return _reader.GetBytes();
			}

			public decimal GetDecimal()
			{
				return _reader.GetDecimal();
			}

			public double GetDouble()
			{
				return _reader.GetDouble();
			}

			public float GetFloat()
			{
				return _reader.GetFloat();
			}

			public Guid GetGuid()
			{
				return _reader.GetGuid();
			}

			public DateTimeOffset GetDateTimeOffset()
			{
				return _reader.GetDateTimeOffset();
			}

			public TimeSpan GetTimeSpan()
			{
				return _reader.GetTimeSpan();
			}

			public bool Read()
			{
				return ReadAsync(new CancellationToken()).Result;
			}

			public async Task<int> GetBlobAsync(byte[] buffer, int index, int length)
			{
				return await _reader.GetBlobAsync(buffer, index, length).ConfigureAwait(false);
			}

			public int GetBlob(byte[] buffer, int index, int length)
			{
				return GetBlobAsync(buffer, index, length).Result;
			}

			public async Task<string> GetTextAsync(int length)
			{
				return await _reader.GetTextAsync(length).ConfigureAwait(false);
			}

			public string GetText(int length)
			{
				return GetTextAsync(length).Result;
			}

			public async Task<bool> ReadBatchAsync(CancellationToken cancellationToken)
			{
				if (_endOfBatch)
					return false;

				// The previous batch closed with a synthetic ArrayEnd. This read returns false and
				// resets Token to None, so the source read below steps past that batch's last
				// ObjectEnd.
				if (Token == ObjectReaderToken.ArrayEnd && _readObjectCount >= _batchSize)
				{
					await ReadAsync(cancellationToken).ConfigureAwait(false);
				}

				_readObjectCount = 0;

				// Token is None on the first call and after a full batch. On the first call the
				// source's root ArrayStart is also skipped.
				if (Token == ObjectReaderToken.None)
				{
					bool flag = await _reader.ReadAsync(cancellationToken).ConfigureAwait(false);
					if (!flag)
						return false;

					if (_reader.Token == ObjectReaderToken.ArrayStart)
					{
						await _reader.ReadAsync(cancellationToken).ConfigureAwait(false);
						if (cancellationToken.IsCancellationRequested)
							return false;
					}
				}

				if (_reader.Token == ObjectReaderToken.ArrayEnd)
					return false;

				_token = ObjectReaderToken.None;
				_arrayStart = true;
				return true;
			}

			public async Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
			{
				bool next = false;

				if (_arrayStart)
				{
					_arrayStart = false;
					_moveNext = true;
					_token = ObjectReaderToken.ArrayStart;
					_type = ObjectReaderFieldType.Array;
					return true;
				}

				if (_moveNext)
				{
					_moveNext = false;
					
					_token = _reader.Token;
					_type = _reader.Type;
					return true;
				}

				// Depth 1 marks a direct element of the root array. With batchSize 2 and three
				// objects, the first batch gives ArrayStart, two objects and a synthetic ArrayEnd,
				// and the second begins at the third object. A batchSize of 0 or less acts like 1.
				if (Token == ObjectReaderToken.ObjectEnd && _reader.Depth == 1)
				{
					_readObjectCount++;
					if (_readObjectCount >= _batchSize)
					{
						_token = ObjectReaderToken.ArrayEnd;
						_type = ObjectReaderFieldType.None;
						return true;
					}
				}

				// A read after the synthetic ArrayEnd ends the batch without touching the source.
				if (Token == ObjectReaderToken.ArrayEnd && _readObjectCount >= _batchSize)
				{
					_token = ObjectReaderToken.None;
					_type = ObjectReaderFieldType.None;
					return false;
				}

				if (_reader != null)
				{
					// Cancellation is handled like the end of the data.
					next = await _reader.ReadAsync(cancellationToken).ConfigureAwait(false) && !cancellationToken.IsCancellationRequested;

					_token = _reader.Token;
					_type = _reader.Type;
				}

				_endOfBatch = !next;
				return next;
			}

			public void Dispose()
			{
				// Disposing also disposes the wrapped source reader.
				if (_reader != null)
					_reader.Dispose();
			}
		}
	}
}
