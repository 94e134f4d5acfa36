/*
 * Caches binary snapshots of object-reader content in a bounded, least-recently-used index keyed
 * by the content's hash. GetEntry drains a reader through Get into a compact binary form and
 * hashes it with SHA-256, with an optional suffix appended before hashing. On a miss it creates an
 * empty entry. The caller then fills the entry through BinaryCacheEntry.SetValue, which serializes
 * a second reader as the value and attaches a shared schema instance. GetKey and GetValue replay
 * the stored bytes with ObjectBinaryReader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	public class BinaryCache
	{
		private Stream writer;
		private Stream reader;
		private readonly string filename;
		private ObjectReaderSchema dataReaderSchema;
		private ObjectReaderType dataReaderRootType;
		private ObjectBinaryReader objectReader;
		private bool propertyNameRead;
		private bool isArray;
		/// <summary>
		/// Maps a schema fingerprint to one shared schema instance so that entries with identical
		/// fields reuse the same object; entries are only added, never removed.
		/// </summary>
		private Dictionary<string, ObjectReaderSchema> dataReaderSchemaHash = new Dictionary<string, ObjectReaderSchema>();
		/// <summary>
		/// Holds at most 1000 entries; adding the 1001st evicts the least recently read or added
		/// one.
		/// </summary>
		private LruIndex cache = new LruIndex(1000);

		public BinaryCache()
		{
		}

		/// <summary>
		/// Reading the key consumes the supplied reader to its end, so the same reader cannot be
		/// reused afterwards.
		/// </summary>
		public async Task<BinaryCacheEntry> GetEntry(IObjectReader reader, string keySuffix = null, bool caseInsensitive = false)
		{
			var key = await Get(reader, caseInsensitive).ConfigureAwait(false);
			byte[] keyEx = null;
			// With a key of 10 bytes and suffix "ab", the hashed buffer is 12 bytes; the suffix
			// changes the hash but is not kept in entry.key.
			if (!string.IsNullOrEmpty(keySuffix))
			{
				var bytes = Encoding.UTF8.GetBytes(keySuffix);
				keyEx = new byte[key.Length + bytes.Length];
				Buffer.BlockCopy(key, 0, keyEx, 0, key.Length);
				Buffer.BlockCopy(bytes, 0, keyEx, key.Length, bytes.Length);
			}
			else
			{
				keyEx = new byte[key.Length];
				Buffer.BlockCopy(key, 0, keyEx, 0, key.Length);
			}

			string hash;
			using (SHA256 alg = SHA256.Create())
			{
				hash = Convert.ToBase64String(alg.ComputeHash(keyEx));
			}

			BinaryCacheEntry entry = null;
			// ContainsKey does not change recency; the indexer below moves a hit to the front of
			// the list.
			if (cache.ContainsKey(hash))
			{
				entry = cache[hash];
			}
			else
			{
				entry = new BinaryCacheEntry(this) { hash = hash, key = key, CaseInsensitive = caseInsensitive };
				cache.Add(entry.hash, entry);
			}
			
			return entry;
		}

		/// <summary>
		/// Marks the entry as accepted and stores the serialized value; the schema is attached only
		/// when the reader exposes a non-empty one.
		/// </summary>
		protected async Task Set(BinaryCacheEntry entry, IObjectReader reader)
		{
			var value = await Get(reader, entry.CaseInsensitive).ConfigureAwait(false);
			string hash;

			entry.value = value;
			entry.Accepted = true;

			if (reader.Schema != null && !reader.Schema.IsEmpty)
			{
				var schema = reader.Schema.Copy();
				// The fingerprint is the field count followed by each field's name and type, so
				// the same fields in a different order produce a different hash.
				StringBuilder sb = new StringBuilder(schema.Fields.Count.ToString());
				foreach (var f in schema.Fields)
				{
					sb.Append(f.Name);
					sb.Append(f.Type);
				}
				using (SHA256 alg = SHA256.Create())
				{
					hash = Convert.ToBase64String(alg.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString())));
				}

				if (!dataReaderSchemaHash.ContainsKey(hash))
				{
					dataReaderSchemaHash[hash] = schema;
				}

				entry.Schema = dataReaderSchemaHash[hash];
			}
		}

		/// <summary>
		/// Serializes every token the reader yields into a memory stream and returns the bytes; it
		/// also records the reader's schema copy and root type in instance fields.
		/// </summary>
		private async Task<byte[]> Get(IObjectReader reader, bool caseInsensitive)
		{
			var ms = new MemoryStream();

			dataReaderSchema = reader.Schema == null || reader.Schema.IsEmpty ? null : reader.Schema.Copy();
			var propertyNameRead = false;
			dataReaderRootType = reader.RootType;
			var isArray = false;
			// Each push records whether the enclosing container was an array, so the matching end
			// token can restore that state; an empty stack yields false.
			var parents = new Stack<bool>();

			while (await reader.ReadAsync().ConfigureAwait(false))
			{
				switch (reader.Token)
				{
					case ObjectReaderToken.ObjectStart:
						// Containers get a name only when they are nested inside an object; the
						// root and array items are written without one.
						if (!isArray && parents.Count > 0 && !propertyNameRead)
							ObjectBinaryWriter.WritePropertyName(ms, reader.GetName());

						ObjectBinaryWriter.WriteStartObject(ms);
						parents.Push(isArray);
						isArray = false;
						break;

					case ObjectReaderToken.ArrayStart:
						if (!isArray && parents.Count > 0 && !propertyNameRead)
							ObjectBinaryWriter.WritePropertyName(ms, reader.GetName());

						ObjectBinaryWriter.WriteStartArray(ms);
						parents.Push(isArray);
						isArray = true;
						break;

					case ObjectReaderToken.ObjectEnd:
						ObjectBinaryWriter.WriteEndObject(ms);
						var p1 = parents.Count > 0 && parents.Pop();
						isArray = p1;
						break;

					case ObjectReaderToken.ArrayEnd:
						ObjectBinaryWriter.WriteEndArray(ms);
						var p2 = parents.Count > 0 && parents.Pop();
						isArray = p2;
						break;

					case ObjectReaderToken.Null:
						// Scalars get a name whenever they are not array items, including at the
						// root.
						if (!isArray && !propertyNameRead)
							ObjectBinaryWriter.WritePropertyName(ms, reader.GetName());

						ObjectBinaryWriter.WriteNull(ms);
						break;

					case ObjectReaderToken.Value:
						if (!isArray && !propertyNameRead)
							ObjectBinaryWriter.WritePropertyName(ms, reader.GetName());

						switch (reader.Type)
						{
							case ObjectReaderFieldType.Boolean:
								ObjectBinaryWriter.WriteBoolean(ms, reader.GetBoolean());
								break;
							case ObjectReaderFieldType.Byte:
								ObjectBinaryWriter.WriteByte(ms, reader.GetByte());
								break;
							case ObjectReaderFieldType.Bytes:
								ObjectBinaryWriter.WriteBytes(ms, reader.GetBytes());
								break;
							case ObjectReaderFieldType.Date:
							case ObjectReaderFieldType.DateTime:
								ObjectBinaryWriter.WriteDateTime(ms, reader.GetDateTime());
								break;
							case ObjectReaderFieldType.DateTimeOffset:
								ObjectBinaryWriter.WriteDateTimeOffset(ms, reader.GetDateTimeOffset());
								break;
							case ObjectReaderFieldType.Time:
								ObjectBinaryWriter.WriteTimeSpan(ms, reader.GetTimeSpan());
								break;
							case ObjectReaderFieldType.Decimal:
								ObjectBinaryWriter.WriteDecimal(ms, reader.GetDecimal());
								break;
							case ObjectReaderFieldType.Double:
								ObjectBinaryWriter.WriteDouble(ms, reader.GetDouble());
								break;
							case ObjectReaderFieldType.Float:
								ObjectBinaryWriter.WriteFloat(ms, reader.GetFloat());
								break;
							case ObjectReaderFieldType.Guid:
								ObjectBinaryWriter.WriteGuid(ms, reader.GetGuid());
								break;
							case ObjectReaderFieldType.Int16:
								ObjectBinaryWriter.WriteInt16(ms, reader.GetInt16());
								break;
							case ObjectReaderFieldType.Int32:
								ObjectBinaryWriter.WriteInt32(ms, reader.GetInt32());
								break;
							case ObjectReaderFieldType.Int64:
								ObjectBinaryWriter.WriteInt64(ms, reader.GetInt64());
								break;
							case ObjectReaderFieldType.String:
								ObjectBinaryWriter.WriteString(ms, reader.GetString());
								break;
							case ObjectReaderFieldType.Blob:
								throw new NotImplementedException();
							case ObjectReaderFieldType.Text:
								throw new NotImplementedException();
							default:
								throw new InvalidOperationException($"Value of unknown type: type {reader.Type}");
						}
						break;
					case ObjectReaderToken.None:
						break;
				}
			}

			var array = ms.ToArray();
			return array;
		}

		public class BinaryCacheEntry
		{
			private BinaryCache cache;
			public bool Accepted;
			public string hash;
			public byte[] key;
			public byte[] value;
			public bool CaseInsensitive;
			public ObjectReaderSchema Schema;

			internal BinaryCacheEntry(BinaryCache cache)
			{
				this.cache = cache;
			}

			public IObjectReader GetKey()
			{
				return new ObjectBinaryReader(key, null);
			}

			public IObjectReader GetValue()
			{
				// Attaches a copy so that changes made through the returned reader cannot alter
				// the schema instance shared through the dictionary.
				var reader = new ObjectBinaryReader(value, null);
				if (Schema != null && !Schema.IsEmpty)
				{
					reader.SetSchema(Schema.Copy());
				}

				return reader;
			}

			public async Task SetValue(IObjectReader reader)
			{
				await cache.Set(this, reader).ConfigureAwait(false);
			}
		}
		/// <summary>
		/// Keeps entries in a doubly linked list ordered from most recently used (first) to least
		/// recently used (last), with a dictionary giving direct access to the nodes.
		/// </summary>
		private sealed class LruIndex
		{
			private Dictionary<string, LruNode> holder;
			private LruNode first;
			private LruNode last;
			private int count;

			public LruIndex(int maxSize)
			{
				// Capacity must be between 2 and 10000 inclusive.
				if (maxSize < 2 || maxSize > 10000)
					throw new ArgumentOutOfRangeException(StringResolver.ResolveString(-120105878));

				count = maxSize;
				holder = new Dictionary<string, LruNode>(maxSize);
			}

			public BinaryCacheEntry this[string key]
			{
				get
				{
					LruNode item;
					if (holder.TryGetValue(key, out item))
					{
						// A hit that is not already first is unlinked and relinked at the head,
						// patching last when the node was the tail.
						if (item != first)
						{
							if (item.next != null)
							{
								item.next.prev = item.prev;
							}

							if (item.prev != null)
							{
								item.prev.next = item.next;
							}
							else
							{
								first = item.next;
							}

							if (item.next == null)
							{
								last = item.prev;
							}

							item.prev = null;
							item.next = first;
							first.prev = item;
							first = item;
						}

						return item.value;
					}

					// A miss returns null and leaves the order unchanged.
					return null;
				}
			}

			public bool ContainsKey(string key)
			{
				return holder.ContainsKey(key);
			}

			public void Add(string key, BinaryCacheEntry value)
			{
				if (key == null)
					throw new ArgumentNullException();

				// At capacity the tail node is dropped from both the dictionary and the list
				// before the new node is linked in.
				if (holder.Count == count)
				{
					holder.Remove(last.key);
					last = last.prev;
					if (last != null)
					{
						last.next = null;
					}
				}

				var item = new LruNode(key, value);
				holder[key] = item;

				// An empty list makes the new node both head and tail; otherwise it becomes the
				// new head.
				if (last == null)
				{
					first = item;
					last = item;
				}
				else
				{
					item.next = first;
					first.prev = item;
					first = item;
				}
			}

			internal sealed class LruNode
			{
				public LruNode prev;
				public LruNode next;
				public string key;
				public BinaryCacheEntry value;

				public LruNode(string key, BinaryCacheEntry value)
				{
					// Rejects a null key, which the index could not remove from its dictionary on
					// eviction.
					if (key == null)
						throw new ArgumentNullException(StringResolver.ResolveString(-120105955));

					this.key = key;
					this.value = value;
				}
			}
		}
	}
}
