using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;

using Devart.Connectivity.RestClient;

using Newtonsoft.Json;

#pragma warning disable 649 // Unused fields.
#pragma warning disable 168 // Unused variables.
#pragma warning disable 169 // Unused private members.
#pragma warning disable 108 // Hides inherited member.
#pragma warning disable 105 // has conflict with the using directive.
#pragma warning disable 109 // Redefining a specified member.

namespace Devart.Connectivity
{
	/// <summary>
	/// Represents metadata object.
	/// </summary>
	[DebuggerDisplay("{Name} ({fields.Count} fields)")]
	public class MetadataObject : IMetadataObject, IMetadataSerializable
	{
		private bool loaded;

		private ServiceMetadataBase metadata;

		/// <summary>
		/// Represents object fields.
		/// </summary>
		protected readonly Dictionary<string, IMetadataObjectField> fields;
		private readonly List<IMetadataRelation> parentRelations;
		private readonly List<IMetadataRelation> childRelations;

		/// <summary>
		/// Initializes object instance.
		/// </summary>
		/// <param name="metadata">Service metadata.</param>
		public MetadataObject(ServiceMetadataBase metadata)
		{
			this.metadata = metadata;

			fields = new Dictionary<string, IMetadataObjectField>();
			parentRelations = new List<IMetadataRelation>();
			childRelations = new List<IMetadataRelation>();
			Queryable = true;

			Updateable = true;
			Createable = true;
			Deletable = true;
			Filtrable = true;

			Hidden = false;
			ComplexType = false;
		}

		/// <summary>
		/// Represents metadata object name.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Represents metadata object flags.
		/// </summary>
		public ObjectFlags Flags { get; set; }

		/// <summary>
		/// Represents metadata object queryable flag.
		/// </summary>
		public bool Queryable { get { return GetFlag(ObjectFlags.Queryable); } set { SetFlag(ObjectFlags.Queryable, value); } }
		/// <summary>
		/// Represents metadata object createable flag.
		/// </summary>
		public bool Createable { get { return GetFlag(ObjectFlags.Createable); } set { SetFlag(ObjectFlags.Createable, value); } }
		/// <summary>
		/// Represents metadata object updateable flag.
		/// </summary>
		public bool Updateable { get { return GetFlag(ObjectFlags.Updateable); } set { SetFlag(ObjectFlags.Updateable, value); } }
		/// <summary>
		/// Represents metadata object deletable flag.
		/// </summary>
		public bool Deletable { get { return GetFlag(ObjectFlags.Deletable); } set { SetFlag(ObjectFlags.Deletable, value); } }
		/// <summary>
		/// Represents metadata object filtrable flag.
		/// </summary>
		public bool Filtrable { get { return GetFlag(ObjectFlags.Filtrable); } set { SetFlag(ObjectFlags.Filtrable, value); } }
		/// <summary>
		/// Represents metadata object custom flag.
		/// </summary>
		public bool Custom { get { return GetFlag(ObjectFlags.Custom); } set { SetFlag(ObjectFlags.Custom, value); } }
		/// <summary>
		/// Represents metadata object hidden flag.
		/// </summary>
		public bool Hidden { get { return GetFlag(ObjectFlags.Hidden); } set { SetFlag(ObjectFlags.Hidden, value); } }
		/// <summary>
		/// Represents metadata object complex type flag.
		/// </summary>
		public bool ComplexType { get { return GetFlag(ObjectFlags.ComplexType); } set { SetFlag(ObjectFlags.ComplexType, value); } }

		/// <summary>
		/// Represents service metadata instance.
		/// </summary>
		public IServiceMetadata Metadata { get { return metadata; } }
		/// <summary>
		/// Represents object fields as collection.
		/// </summary>
		public ICollection<IMetadataObjectField> Fields
		{
			get
			{
				EnsureLoaded();

				return fields.Values;
			}
		}
		/// <summary>
		/// Represents object parent relations.
		/// </summary>
		public ICollection<IMetadataRelation> ParentRelations
		{
			get
			{
				EnsureLoaded();

				return parentRelations;
			}
		}
		/// <summary>
		/// Represents object child relations.
		/// </summary>
		public ICollection<IMetadataRelation> ChildRelations
		{
			get
			{
				EnsureLoaded();

				return childRelations;
			}
		}

		/// <summary>
		/// Determines is field present in the collection.
		/// </summary>
		/// <param name="fieldName">Desired field name.</param>
		public bool FieldExists(string fieldName)
		{
			if (string.IsNullOrEmpty(fieldName))
				throw new ArgumentNullException("fieldName");

			EnsureLoaded();

			return fields.ContainsKey(fieldName.ToUpper());
		}
		/// <summary>
		/// Get field by name.
		/// </summary>
		/// <param name="fieldName">Desired field name.</param>
		/// <returns>Field instance.</returns>
		public IMetadataObjectField GetField(string fieldName)
		{
			if (string.IsNullOrEmpty(fieldName))
				throw new ArgumentNullException("fieldName");

			EnsureLoaded();

			IMetadataObjectField field;

			if (!fields.TryGetValue(fieldName.ToUpper(), out field))
				throw new InvalidOperationException(string.Format("Object '{0}' does not have field '{1}'.", Name, fieldName));

			return field;
		}
		/// <summary>
		/// Add field to collection.
		/// </summary>
		/// <param name="name">Field name.</param>
		/// <returns>Field instance.</returns>
		public MetadataField AddField(string name)
		{
			var field = CreateFieldInternal();

			field.Name = name;
			field.Parent = this;

			if (!ComplexType)
			{
				field.Createable = Createable;
				field.Updateable = Updateable;
			}

			fields.Add(name.ToUpper(), field);

			return field;
		}
		/// <summary>
		/// Add parent relation to collection.
		/// </summary>
		/// <param name="name">Relation name.</param>
		/// <returns>Relation instance.</returns>
		public MetadataRelation AddParentRelation(string name)
		{
			var relation = CreateRelationInternal();

			relation.Object = this;
			relation.Name = name.Replace(" ", "_");

			parentRelations.Add(relation);

			return relation;
		}
		/// <summary>
		/// Add child relation to collection.
		/// </summary>
		/// <param name="name">Relation name.</param>
		/// <returns>Relation instance.</returns>
		public MetadataRelation AddChildRelation(string name)
		{
			var relation = CreateRelationInternal();

			relation.Object = this;
			relation.Name = name.Replace(" ", "_");

			childRelations.Add(relation);

			return relation;
		}

		/// <summary>
		/// Create field instance.
		/// </summary>
		protected virtual MetadataField CreateFieldInternal()
		{
			return new MetadataField();
		}

		/// <summary>
		/// Create relation instance.
		/// </summary>
		protected virtual MetadataRelation CreateRelationInternal()
		{
			return new MetadataRelation();
		}

		/// <summary>
		/// Read object from buffer.
		/// </summary>
		/// <param name="reader">Binary reader.</param>
		public virtual void Read(BinaryReader reader)
		{
			Name = reader.ReadString();
			Flags = (ObjectFlags)reader.ReadInt32();


			var length = reader.ReadInt32();
			for (var i = 0; i < length; i++)
			{
				var name = reader.ReadString();
				var field = AddField(name);

				field.Read(reader);
			}

			length = reader.ReadInt32();
			for (var i = 0; i < length; i++)
			{
				var name = reader.ReadString();
				var relation = AddParentRelation(name);

				relation.Read(reader);
			}

			length = reader.ReadInt32();
			for (var i = 0; i < length; i++)
			{
				var name = reader.ReadString();
				var relation = AddChildRelation(name);

				relation.Read(reader);
			}

		}
		/// <summary>
		/// Write object to buffer.
		/// </summary>
		/// <param name="writer">Binary writer.</param>
		public virtual void Write(BinaryWriter writer)
		{
			writer.Write(Name);
			writer.Write((int)Flags);

			writer.Write(fields.Count);
			foreach (var item in fields)
			{
				writer.Write(item.Value.Name);

				item.Value.Write(writer);
			}

			writer.Write(parentRelations.Count);
			foreach (var item in parentRelations)
			{
				writer.Write(item.Name);
				item.Write(writer);
			}

			writer.Write(childRelations.Count);
			foreach (var item in childRelations)
			{
				writer.Write(item.Name);
				item.Write(writer);
			}
		}

		/// <summary>
		/// Ensure object fields loaded. 
		/// </summary>
		/// <remarks>
		/// Call only if field contains lazy fields that needs to be collected later.
		/// </remarks>
		public virtual void EnsureLoaded()
		{
			if (!loaded)
			{
				if (metadata.GetObjectsGate.RecursiveWriteCount == 1)
					return;

				using (metadata.GetObjectsGate.DisposableWrite())
				{
					if (!loaded)
					{
						metadata.GetOrLoadObject(this);

						loaded = true;
					}
				}
			}
		}

		private bool GetFlag(ObjectFlags flag)
		{
			return (Flags & flag) == flag;
		}
		private void SetFlag(ObjectFlags flag, bool value)
		{
			if (value)
				Flags |= flag;
			else
				Flags = Flags & ~flag;
		}
	}
}
