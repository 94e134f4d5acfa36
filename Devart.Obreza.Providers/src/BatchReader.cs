/*
 * Joins the arrays returned by successive calls to a batch loader into one token stream, so a
 * consumer reads many batches as if they were a single array. ReadAsync forwards tokens from the
 * current batch reader. When that batch's top-level array ends or its reads fail, ReadAsync
 * disposes it, loads the next batch and skips that batch's ArrayStart, hiding the boundary. The
 * schema is taken from the first batch only. Loading stops when the loader returns null or a batch
 * does not begin with an array; one closing ArrayEnd is then emitted if the first batch began with
 * an array.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{

    public class BatchReader : IObjectReader
    {
        /// <summary>
        /// Called once per batch; a null result, or a reader without a leading ArrayStart, ends the
        /// stream.
        /// </summary>
        private readonly Func<Task<IObjectReader>> loadBatchData;

        private ObjectReaderSchema schema;
        private bool schemaSet;
        private IObjectReader reader;
        /// <summary>
        /// Stays true until the first token has been read; a null first batch or early cancellation
        /// leaves it set, so a later ReadAsync calls the loader again.
        /// </summary>
        private bool firstRead;
        /// <summary>
        /// Records whether the first batch began with ArrayStart, which decides whether the end of
        /// data is reported as a synthetic ArrayEnd or as None.
        /// </summary>
        private bool isArray;
        private ObjectReaderToken token;
        private ObjectReaderFieldType type;

        public BatchReader(Func<Task<IObjectReader>> loadBatchData)
        {
            this.loadBatchData = loadBatchData;
            this.firstRead = true;
        }

        public ObjectReaderType RootType
        {
            get { return ObjectReaderType.Array; }
        }

        public ObjectReaderToken Token
        {
            get { return this.token; }
            private set { this.token = value; }
        }

        public ObjectReaderFieldType Type
        {
            get { return this.type; }
            private set { this.type = value; }
        }

        public int Depth
        {
            get
            {
                // Depth comes straight from the current batch reader, so it is 0 before the first
                // batch is loaded and after the last one is released.
                if (this.reader != null)
                {
                    return this.reader.Depth;
                }
                return 0;
            }
        }

        public ObjectReaderSchema Schema
        {
            get
            {
                // Reading Schema before the first ReadAsync loads the first batch synchronously,
                // blocking on the loader, and ReadAsync then reuses that reader. If the loader
                // returns null, the schema stays unset and is retried on the next access.
                if (!this.schemaSet)
                {
                    if (this.reader == null)
                    {
                        this.reader = this.loadBatchData.Invoke().Result;
                    }
                    if (this.reader != null)
                    {
                        this.schema = this.reader.Schema;
                        this.schemaSet = true;    
                    }
                }

                return this.schema;
            }
        }

        public ObjectReaderProperties Properties
        {
            get { return null; }
        }

        /// <summary>
        /// Value getters forward to the current batch reader and need a loaded batch.
        /// </summary>
        public string GetName()
        {
            return this.reader.GetName();
        }

        public ObjectReaderField GetField()
        {
            return this.reader.GetField();
        }

        public string GetString()
        {
            return this.reader.GetString();
        }

        public short GetInt16()
        {
            return this.reader.GetInt16();
        }

        public int GetInt32()
        {
            return this.reader.GetInt32();
        }

        public long GetInt64()
        {
            return this.reader.GetInt64();
        }

        public bool GetBoolean()
        {
            return this.reader.GetBoolean();
        }

        public DateTime GetDateTime()
        {
            return this.reader.GetDateTime();
        }

        public byte GetByte()
        {
            return this.reader.GetByte();
        }

        public byte[] GetBytes()
        {
            return this.reader.GetBytes();
        }

        public decimal GetDecimal()
        {
            return this.reader.GetDecimal();
        }

        public double GetDouble()
        {
            return this.reader.GetDouble();
        }

        public float GetFloat()
        {
            return this.reader.GetFloat();
        }

        public Guid GetGuid()
        {
            return this.reader.GetGuid();
        }

        /// <summary>
        /// Blob reads and asynchronous text reads are not supported, though the synchronous GetText
        /// forwards to the batch reader.
        /// </summary>
        public Task<int> GetBlobAsync(byte[] buffer, int offset, int length)
        {
            throw new NotSupportedException();
        }

        public int GetBlob(byte[] buffer, int offset, int length)
        {
            throw new NotSupportedException();
        }

        public Task<string> GetTextAsync(int length)
        {
            throw new NotSupportedException();
        }

        public string GetText(int blockSize)
        {
            return this.reader.GetText(blockSize);
        }

        public DateTimeOffset GetDateTimeOffset()
        {
            return this.reader.GetDateTimeOffset();
        }

        public TimeSpan GetTimeSpan()
        {
            return this.reader.GetTimeSpan();
        }
        
        public bool Read()
        {
            return ReadAsync().Result;
        }

        public async Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // After the synthetic ArrayEnd has been returned, the next call ends the stream by
            // reporting None and false.
            if (this.Token == ObjectReaderToken.ArrayEnd && this.reader == null)
            {
                // No more data
                this.Token = ObjectReaderToken.None;
                this.Type = ObjectReaderFieldType.None;
                return false;
            }

            if (this.firstRead)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                if (this.reader == null)
                {
                    this.reader = await this.loadBatchData.Invoke().ConfigureAwait(false);
                }

                if (this.reader == null)
                {
                    return false;
                }

                // The schema is fixed by the first batch; later batches are not consulted.
                if (!this.schemaSet)
                {
                    this.schema = this.reader.Schema;
                    this.schemaSet = true;
                }
            }

            // Reached after a non-array stream has ended, when no batch reader remains.
            if (this.reader == null)
            {
                return false;
            }
            var readSucceeded = await this.reader.ReadAsync(cancellationToken).ConfigureAwait(false);

            if (this.firstRead)
            {
                // isArray is decided from the first token of the first batch only.
                this.isArray = this.reader.Token == ObjectReaderToken.ArrayStart;
                this.firstRead = false;
            }

            // ArrayEnd at depth 0 is the end of this batch's top-level array. Example: batches
            // [a,b] and [c] followed by null yield ArrayStart, a, b, c and a single ArrayEnd; the
            // first batch's ArrayEnd and the second batch's ArrayStart are never surfaced.
            if (!readSucceeded || (this.reader.Token == ObjectReaderToken.ArrayEnd && this.reader.Depth == 0))
            {
                // Try to load next chunk of data and skip array start token
                await this.reader.ReadAsync(cancellationToken).ConfigureAwait(false);

                // Cancellation here leaves the exhausted batch reader as the current reader.
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                this.reader.Dispose();
                this.reader = await this.loadBatchData.Invoke().ConfigureAwait(false);

                // A true result means stop: there is no next batch, its first read fails, it does
                // not start with ArrayStart, or reading past that ArrayStart fails.
                bool result = this.reader == null;
                if (!result)
                {
                    result = !await this.reader.ReadAsync(cancellationToken).ConfigureAwait(false);
                }
                result = result || this.reader.Token != ObjectReaderToken.ArrayStart;
                if (!result)
                {
                    result = !await this.reader.ReadAsync(cancellationToken).ConfigureAwait(false);
                }
                if (result)
                {
                    if (this.reader != null)
                    {
                        this.reader.Dispose();
                    }
                    this.reader = null;

                    // The synthetic ArrayEnd closes the array the consumer saw open in the first
                    // batch; returning true lets it be read before the next call reports the end.
                    if (this.isArray)
                    {
                        this.Token = ObjectReaderToken.ArrayEnd;
                        this.Type = ObjectReaderFieldType.None;
                        return true;
                    }

                    this.Token = ObjectReaderToken.None;
                    this.Type = ObjectReaderFieldType.None;
                    return false;
                }

                // The new batch reader now sits on its first token after ArrayStart, which is
                // passed on as if it followed the previous batch's last element.
                readSucceeded = true;
            }

            this.Token = this.reader.Token;
            this.Type = this.reader.Type;
            return (readSucceeded && !cancellationToken.IsCancellationRequested);
        }

        public void Dispose()
        {
            // Disposes only the current batch; earlier batches were disposed as they were
            // replaced.
            if (this.reader != null)
            {
                this.reader.Dispose();
                this.reader = null;
            }
        }
    }
}
