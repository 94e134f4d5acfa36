/*
 * Exposes the elements of an array read by an IObjectReader one object at a time. MoveNext calls
 * WrappedObjectReader.AdvanceAsync, which positions the shared inner reader on the next element's
 * ObjectStart. Current returns the same wrapper every time; it replays that ObjectStart and then
 * forwards tokens until the element's closing ObjectEnd. The wrapper and the inner reader share
 * one position. Read each element to its closing ObjectEnd before the next MoveNext, because only
 * that resets Token to None and lets AdvanceAsync step past it.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
    public class ArrayReader : IArrayReader
    {
        /// <summary>
        /// Presents one array element as a standalone object reader over the shared inner reader,
        /// while value getters forward to the inner reader's current field.
        /// </summary>
        private sealed class WrappedObjectReader : IObjectReader
        {
            private readonly IObjectReader reader;
            /// <summary>
            /// Saves earlier values of rootReaderIsObjectReader each time AdvanceAsync sets it, so
            /// ReadAsync can restore them; an empty stack restores false.
            /// </summary>
            private readonly Stack<bool> oldValues = new Stack<bool>();
            /// <summary>
            /// Set by AdvanceAsync when the inner reader already sits on an element's ObjectStart,
            /// telling the next ReadAsync to report that token instead of reading past it.
            /// </summary>
            private bool rootReaderIsObjectReader;
            /// <summary>
            /// Token reported to consumers: None before the first element and again after each
            /// element ends, which is what makes AdvanceAsync take a fresh step.
            /// </summary>
            private ObjectReaderToken token;

            public WrappedObjectReader(IObjectReader reader)
            {
                if (reader == null)
                {
                    throw new System.ArgumentNullException("reader");
                }
                this.reader = reader;
            }

            public ObjectReaderType RootType
            {
                // Each element is exposed as an object, whatever the inner reader's root type.
                get { return ObjectReaderType.Object; }
            }

            public ObjectReaderToken Token
            {
                get { return this.token; }
                private set { this.token = value; }
            }

            public ObjectReaderSchema Schema
            {
                get { return this.reader.Schema; }
            }

            public ObjectReaderProperties Properties
            {
                get { return this.reader.Properties; }
            }

            public ObjectReaderFieldType Type
            {
                get { return this.reader.Type; }
            }

            public int Depth
            {
                // Depth is relative to the element: 0 outside an element, the inner depth for an
                // object root, and one less for an array root to drop the array level; e.g. a
                // property at inner depth 2 inside an array element is reported at depth 1.
                get
                {
                    if (this.reader == null || this.reader.Depth <= 0)
                    {
                        return 0;
                    }
                    if (this.Token == ObjectReaderToken.None)
                    {
                        return 0;
                    }
                    if (this.reader.RootType == ObjectReaderType.Object)
                    {
                        return this.reader.Depth;
                    }
                    return this.reader.Depth - 1;
                }
            }

            public string GetName()
            {
                return this.reader.GetName();
            }

            public ObjectReaderField GetField()
            {
                return this.reader.GetField();
            }

            public int GetInt32()
            {
                return this.reader.GetInt32();
            }

            public string GetString()
            {
                return this.reader.GetString();
            }

            public short GetInt16()
            {
                return this.reader.GetInt16();
            }

            public long GetInt64()
            {
                return this.reader.GetInt64();
            }

            public bool GetBoolean()
            {
                return this.reader.GetBoolean();
            }

            public System.DateTime GetDateTime()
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

            public System.Guid GetGuid()
            {
                return this.reader.GetGuid();
            }

            public async Task<int> GetBlobAsync(byte[] buffer, int offset, int length)
            {
                return await this.reader.GetBlobAsync(buffer, offset, length).ConfigureAwait(false);
            }

            public int GetBlob(byte[] buffer, int offset, int length)
            {
                // Blocks on the async version, as GetText and Read also do.
                return GetBlobAsync(buffer, offset, length).Result;
            }

            public async Task<string> GetTextAsync(int length)
            {
                return await this.reader.GetTextAsync(length).ConfigureAwait(false);
            }

            public string GetText(int length)
            {
                return GetTextAsync(length).Result;
            }

            public System.DateTimeOffset GetDateTimeOffset()
            {
                return this.reader.GetDateTimeOffset();
            }

            public System.TimeSpan GetTimeSpan()
            {
                return this.reader.GetTimeSpan();
            }

            public async Task<bool> AdvanceAsync(CancellationToken cancellationToken)
            {
                // Token is None at the very start and after each element ends, so this read moves
                // past the previous ObjectEnd; on the first call it also moves past the array's
                // ArrayStart, landing on the first element.
                if (this.Token == ObjectReaderToken.None)
                {
                    // first read
                    await this.reader.ReadAsync(cancellationToken).ConfigureAwait(false);
                    if (this.reader.Token == ObjectReaderToken.ArrayStart)
                    {
                        await this.reader.ReadAsync(cancellationToken).ConfigureAwait(false);
                    }
                }

                // Any other token, such as ArrayEnd, means there is no further element, and the
                // flag is left unchanged.
                if (this.reader.Token == ObjectReaderToken.ObjectStart)
                {
                    this.oldValues.Push(this.rootReaderIsObjectReader);
                    this.rootReaderIsObjectReader = true;
                    // Cancellation is checked only after the inner reader has moved, so a
                    // cancelled call may still have advanced it.
                    return !cancellationToken.IsCancellationRequested;
                }
                return false;
            }

            public async Task<bool> ReadAsync(CancellationToken cancellationToken = new CancellationToken())
            {
                // The inner reader is already on ObjectStart from AdvanceAsync, so the first read
                // of an element only reports that token without advancing.
                if (this.rootReaderIsObjectReader)
                {
                    this.rootReaderIsObjectReader = this.oldValues.Count > 0 && this.oldValues.Pop();
                    this.Token = ObjectReaderToken.ObjectStart;
                    return true;
                }

                // The element's closing ObjectEnd at inner depth 1 ends this reader; the inner
                // reader stays there, and Token None lets the next AdvanceAsync step past it.
                if (this.reader.Token == ObjectReaderToken.ObjectEnd && this.reader.Depth == 1)
                {
                    this.Token = ObjectReaderToken.None;
                    return false;
                }

                var result = await this.reader.ReadAsync(cancellationToken).ConfigureAwait(false);
                this.Token = this.reader.Token;
                return result;
            }

            public bool Read()
            {
                return ReadAsync(new CancellationToken()).Result;
            }

            /// <summary>
            /// Does not dispose the inner reader.
            /// </summary>
            public void Dispose()
            {
            }
        }

        /// <summary>
        /// One wrapper is reused for every element, so Current is the same instance across MoveNext
        /// calls.
        /// </summary>
        private readonly WrappedObjectReader innerReader;

        public ArrayReader(IObjectReader reader)
        {
            this.innerReader = new WrappedObjectReader(reader);
        }

        public IObjectReader Current
        {
            get { return this.innerReader; }
        }

        /// <summary>
        /// Returns false once the inner reader is not on an ObjectStart after advancing, or when
        /// cancellation is requested.
        /// </summary>
        public Task<bool> MoveNext(CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.innerReader.AdvanceAsync(cancellationToken);
        }
    }
}
