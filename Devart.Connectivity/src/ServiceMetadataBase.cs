/*
 * Keeps lazily filled, name-keyed caches of metadata objects and procedures for a connector
 * service. Every lookup goes through GetObjectsInternal or GetProceduresInternal. On first use,
 * these take a write lock and fill the cache from the optional metadata store. On a store miss or
 * a payload that fails its checks, they call the derived class's loader and write the fresh result
 * back to the store. Keys are upper-cased unless CaseSensitiveNames is true. Complex types share
 * the objects dictionary but are exposed only through the complex-type members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace Devart.Connectivity
{
    public abstract class ServiceMetadataBase : IServiceMetadata
    {
        /// <summary>
        /// This value is the first Int32 of every serialized payload; Deserialize rejects data that
        /// starts with a different value.
        /// </summary>
        const int MetadataVersionBase = 2;

        /// <summary>
        /// Each flag is set only after a load completes under its write lock, and cleared by
        /// RefreshAll.
        /// </summary>
        private bool objectsLoaded;
        private bool proceduresLoaded;

        /// <summary>
        /// The locks use NoRecursion. The RecursiveWriteCount checks in the Internal getters let a
        /// lookup made on the loading thread return the partly filled dictionary instead of
        /// entering the lock again.
        /// </summary>
        private readonly ReaderWriterLockSlim getObjectsGate;
        private readonly ReaderWriterLockSlim getProceduresGate;

        private readonly Dictionary<string, IMetadataObject> objects;
        private readonly Dictionary<string, IMetadataProcedure> procedures;

        protected IMetadataStore store;

        /// <summary>
        /// The store may be null; every load then goes straight to the derived class's loaders.
        /// </summary>
        public ServiceMetadataBase(IMetadataStore store)
        {
            this.store = store;
            this.getObjectsGate = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            this.getProceduresGate = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            this.objects = new Dictionary<string, IMetadataObject>();
            this.procedures = new Dictionary<string, IMetadataProcedure>();
        }

        public ICollection<IMetadataObject> GetObjects()
        {
            // ToArray returns a snapshot, so later additions or a RefreshAll do not change what
            // the caller holds.
            return GetObjectsInternal().Values.Where(o => !o.ComplexType).ToArray();
        }

        public IMetadataObject GetObject(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            Dictionary<string, IMetadataObject> objects = GetObjectsInternal();

            IMetadataObject moObject;
            // The name is normalised the same way AddObject stored it. With case-insensitive
            // names, "Account" and "ACCOUNT" both look up the key "ACCOUNT". An entry that is a
            // complex type counts as missing here.
            if (!objects.TryGetValue(this.CaseSensitiveNames ? name : name.ToUpper(), out moObject) || moObject.ComplexType)
                throw new InvalidOperationException(string.Format("Object '{0}' does not exist.", name));

            return moObject;
        }

        public bool ObjectExists(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            Dictionary<string, IMetadataObject> objects = GetObjectsInternal();

            IMetadataObject moObject;
            if (objects.TryGetValue(this.CaseSensitiveNames ? name : name.ToUpper(), out moObject) && !moObject.ComplexType)
                return true;

            return false;
        }

        public ICollection<IMetadataObject> GetComplexTypes()
        {
            return GetObjectsInternal().Values.Where(o => o.ComplexType).ToArray();
        }

        public IMetadataObject GetComplexType(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            Dictionary<string, IMetadataObject> objects = GetObjectsInternal();

            IMetadataObject moObject;
            if (!objects.TryGetValue(this.CaseSensitiveNames ? name : name.ToUpper(), out moObject) || !moObject.ComplexType)
                throw new InvalidOperationException(string.Format("Object '{0}' does not exist.", name));

            return moObject;
        }

        public bool ComplexTypeExists(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            Dictionary<string, IMetadataObject> objects = GetObjectsInternal();

            IMetadataObject moObject;
            if (objects.TryGetValue(this.CaseSensitiveNames ? name : name.ToUpper(), out moObject) && moObject.ComplexType)
                return true;

            return false;
        }

        public ICollection<IMetadataProcedure> GetProcedures()
        {
            // Unlike GetObjects, this returns the dictionary's live value collection, not a copy.
            return GetProceduresInternal().Values;
        }

        public IMetadataProcedure GetProcedure(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            Dictionary<string, IMetadataProcedure> procedures = GetProceduresInternal();

            IMetadataProcedure mdProcedure;
            if (!procedures.TryGetValue(this.CaseSensitiveNames ? name : name.ToUpper(), out mdProcedure))
                throw new InvalidOperationException(string.Format("Procedure '{0}' does not exist.", name));

            return mdProcedure;
        }

        public bool ProcedureExists(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            Dictionary<string, IMetadataProcedure> procedures = GetProceduresInternal();
            return procedures.ContainsKey(this.CaseSensitiveNames ? name : name.ToUpper());
        }

        public void RefreshAll()
        {
            // Each cache is cleared under its own write lock. The loaded flag is reset so that the
            // next lookup loads again.
            using (this.getObjectsGate.DisposableWrite())
            {
                if (objectsLoaded)
                {
                    objectsLoaded = false;
                    objects.Clear();
                }
            }

            using (this.getProceduresGate.DisposableWrite())
            {
                if (proceduresLoaded)
                {
                    proceduresLoaded = false;
                    procedures.Clear();
                }
            }
        }

        public virtual bool IsMetadataStoreSupported => false;

        /// <summary>
        /// Replacing the store is allowed only when a derived class returns true from
        /// IsMetadataStoreSupported.
        /// </summary>
        public void SetMetadataStore(IMetadataStore metadataStore)
        {
            if (!IsMetadataStoreSupported)
                throw new NotSupportedException("The metadata store is not supported.");

            this.store = metadataStore;
        }

        internal ReaderWriterLockSlim GetObjectsGate { get { return getObjectsGate; } }

        internal ReaderWriterLockSlim GetProceduresGate { get { return getProceduresGate; } }

        protected virtual int MetadataVersion { get { return MetadataVersionBase; } }

        /// <summary>
        /// Adds without taking a lock. Dictionary.Add throws ArgumentException if the normalised
        /// name is already present, for example "orders" after "ORDERS" with case-insensitive
        /// names. ReadObjects calls this while GetObjectsInternal holds the write lock.
        /// </summary>
        public MetadataObject AddObject(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Object name can not be empty.");

            MetadataObject mdObject = CreateObjectInternal();
            mdObject.Name = name;
            objects.Add(this.CaseSensitiveNames ? name : name.ToUpper(), mdObject);
            return mdObject;
        }

        /// <summary>
        /// The object can be queried, but create, update and delete are switched off.
        /// </summary>
        public MetadataObject AddReadOnlyObject(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Object name can not be empty.");

            MetadataObject mdObject = AddObject(name);
            mdObject.Queryable = true;
            mdObject.Createable = false;
            mdObject.Updateable = false;
            mdObject.Deletable = false;
            return mdObject;
        }

        /// <summary>
        /// A complex type is stored among the objects but filtered out of GetObjects, GetObject and
        /// ObjectExists. All data operations are switched off for it.
        /// </summary>
        public MetadataObject AddComplexType(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Complet type name can not be empty.");

            MetadataObject mdObject = AddObject(name);
            mdObject.ComplexType = true;
            mdObject.Queryable = false;
            mdObject.Createable = false;
            mdObject.Updateable = false;
            mdObject.Deletable = false;
            return mdObject;
        }

        public MetadataProcedure AddProcedure(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Procedure name can not be empty.");

            MetadataProcedure mdProcedure = CreateProcedureInternal();
            mdProcedure.Name = name;
            procedures.Add(this.CaseSensitiveNames ? name : name.ToUpper(), mdProcedure);
            return mdProcedure;
        }

        /// <summary>
        /// Removes only from a cache that is already loaded. Before the first load it returns false
        /// without triggering a load.
        /// </summary>
        public virtual bool RemoveObject(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Object name can not be empty.");

            if (objectsLoaded)
                return objects.Remove(this.CaseSensitiveNames ? name : name.ToUpper());

            return false;
        }

        /// <summary>
        /// Controls key normalisation for every add and lookup. Changing its result after entries
        /// exist would leave them under keys that lookups no longer produce.
        /// </summary>
        public virtual bool CaseSensitiveNames => false;

        protected abstract void LoadObjects();

        /// <summary>
        /// Optional for derived classes; the default leaves the procedure cache empty.
        /// </summary>
        protected virtual void LoadProcedures()
        {
        }

        protected abstract void LoadObject(MetadataObject mdObject);

        protected virtual MetadataObject CreateObjectInternal() => new MetadataObject(this);

        /// <summary>
        /// Uses double-checked loading. The unlocked flag read skips locking once the cache is
        /// loaded. The check repeated inside the lock stops a thread that waited on the lock from
        /// loading a second time.
        /// </summary>
        protected Dictionary<string, IMetadataObject> GetObjectsInternal()
        {
            if (!this.objectsLoaded)
            {
                // A count of 1 means the current thread already holds the write lock, so this call
                // comes from inside a load in progress. Entering a NoRecursion lock again would
                // throw, so the partial dictionary is returned as it is.
                if (this.getObjectsGate.RecursiveWriteCount == 1)
                    return objects;

                using (this.getObjectsGate.DisposableWrite())
                {
                    if (!this.objectsLoaded)
                    {
                        GetOrLoadObjects();
                        this.objectsLoaded = true;
                    }
                }
            }
            return objects;
        }

        protected virtual MetadataProcedure CreateProcedureInternal() => new MetadataProcedure(this);

        private Dictionary<string, IMetadataProcedure> GetProceduresInternal()
        {
            if (!proceduresLoaded)
            {
                if (this.getProceduresGate.RecursiveWriteCount == 1)
                    return procedures;

                using (this.getProceduresGate.DisposableWrite())
                {
                    if (!this.proceduresLoaded)
                    {
                        GetOrLoadProcedures();
                        this.proceduresLoaded = true;
                    }
                }
            }
            return procedures;
        }

        /// <summary>
        /// Without a store, loads straight from the service. With a store, the "objects" payload is
        /// tried first. An empty value, or a payload that Deserialize rejects, falls back to
        /// LoadObjects, and the fresh set is serialized and stored under the same key.
        /// </summary>
        protected virtual void GetOrLoadObjects()
        {
            if (store == null)
            {
                LoadObjects();
            }
            else
            {
                string key = "objects";
                string value = store.GetString(key);

                if (string.IsNullOrEmpty(value) || !Deserialize(value, ReadObjects))
                {
                    LoadObjects();
                    value = Serialize(this.WriteObjects);
                    store.PutString(key, value);
                }
            }
        }

        /// <summary>
        /// Works like GetOrLoadObjects for a single object, keyed "objects." plus its name (for
        /// example "objects.Account"). It fills the given object in place.
        /// </summary>
        internal void GetOrLoadObject(MetadataObject mdObject)
        {
            if (store == null)
            {
                LoadObject(mdObject);
            }
            else
            {
                string key = "objects." + mdObject.Name;
                string value = store.GetString(key);

                if (string.IsNullOrEmpty(value) || !Deserialize(value, mdObject.Read))
                {
                    LoadObject(mdObject);
                    value = Serialize(mdObject.Write);
                    store.PutString(key, value);
                }
            }
        }

        private void GetOrLoadProcedures()
        {
            if (store == null)
            {
                LoadProcedures();
            }
            else
            {
                string key = "procedures";
                string value = store.GetString(key);

                if (string.IsNullOrEmpty(value) || !Deserialize(value, ReadProcedures))
                {
                    LoadProcedures();
                    value = Serialize(this.WriteProcedures);
                    store.PutString(key, value);
                }
            }
        }

        /// <summary>
        /// Reads the layout that WriteObjects produces: an Int32 count, then for each entry its
        /// name followed by the object's own serialized fields.
        /// </summary>
        private void ReadObjects(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                var mdObject = AddObject(name);
                mdObject.Read(reader);
            }
        }

        /// <summary>
        /// Writes each object's stored name, not the upper-cased key, so ReadObjects normalises it
        /// again through AddObject.
        /// </summary>
        protected void WriteObjects(BinaryWriter writer)
        {
            writer.Write(objects.Count);
            foreach (var mdObject in objects.Values)
            {
                writer.Write(mdObject.Name);
                mdObject.Write(writer);
            }
        }

        private void ReadProcedures(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                var mdProcedure = AddProcedure(name);
                mdProcedure.Read(reader);
            }
        }

        private void WriteProcedures(BinaryWriter writer)
        {
            writer.Write(procedures.Count);
            foreach (var mdProcedure in procedures.Values)
            {
                writer.Write(mdProcedure.Name);
                mdProcedure.Write(writer);
            }
        }

        /// <summary>
        /// Payload layout: two Int32 version values, the body from write, then 20 bytes. Those
        /// bytes start as five zero Int32 values and are overwritten with the SHA-1 hash of
        /// everything before them. The whole buffer is returned as Base64 text for the string
        /// store.
        /// </summary>
        protected string Serialize(Action<BinaryWriter> write)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(memoryStream))
                {
                    // Deserialize requires both values to match. Changing MetadataVersion in a
                    // derived class therefore makes payloads stored earlier fail and triggers a
                    // reload.
                    writer.Write(MetadataVersionBase);
                    writer.Write(MetadataVersion);
                    write(writer);

                    writer.Write(0);
                    writer.Write(0);
                    writer.Write(0);
                    writer.Write(0);
                    writer.Write(0);

                    writer.Flush();

                    byte[] data = memoryStream.ToArray();

                    // SHA-1 output is exactly 20 bytes, filling the reserved tail. For a 100-byte
                    // buffer, the hash covers bytes 0 to 79 and replaces bytes 80 to 99.
                    var sha1 = new SHA1Managed();
                    var crc = sha1.ComputeHash(data, 0, data.Length - 20);
                    Buffer.BlockCopy(crc, 0, data, data.Length - 20, 20);

                    return Convert.ToBase64String(data);
                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing on bad Base64, a hash mismatch, a version mismatch or
        /// any exception thrown by read. The callers then load from the service.
        /// </summary>
        protected bool Deserialize(string value, Action<BinaryReader> read)
        {
            try
            {
                byte[] data = Convert.FromBase64String(value);
                // 28 is the two version Int32 values plus the 20-byte hash. For longer payloads,
                // the trailing hash is compared byte by byte with a fresh SHA-1 of the bytes
                // before it.
                if (data.Length > 28)
                {
                    var sha1 = new SHA1Managed();
                    var crc = sha1.ComputeHash(data, 0, data.Length - 20);
                    for (int i = data.Length - 20, j = 0; i < data.Length; i++, j++)
                    {
                        if (data[i] != crc[j])
                        {
                            return false;
                        }
                    }
                }
                using (MemoryStream memoryStream = new MemoryStream(data))
                {
                    using (BinaryReader reader = new BinaryReader(memoryStream))
                    {
                        // The hash tail is never read: read consumes only the body, and the last
                        // 20 bytes stay unread in the stream.
                        if (reader.ReadInt32() != MetadataVersionBase) return false;
                        if (reader.ReadInt32() != MetadataVersion) return false;
                        read(reader);
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
