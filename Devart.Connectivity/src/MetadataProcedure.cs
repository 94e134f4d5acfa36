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
	/// Represents metadata procedure.
	/// </summary>
	[DebuggerDisplay("{Name} ({parameters.Count} parameters)")]
	public class MetadataProcedure : IMetadataProcedure, IMetadataSerializable
	{
		private ServiceMetadataBase metadata;

		/// <summary>
		/// Represents procedure parameters.
		/// </summary>
		protected readonly Dictionary<string, IMetadataProcedureParameter> parameters;
		/// <summary>
		/// Represents procedure result fields.
		/// </summary>
		protected readonly List<IMetadataProcedureResultField> resultFields;

		/// <summary>
		/// Initializes procedure instance.
		/// </summary>
		public MetadataProcedure(ServiceMetadataBase metadata)
		{
			this.metadata = metadata;

			parameters = new Dictionary<string, IMetadataProcedureParameter>();
			resultFields = new List<IMetadataProcedureResultField>();
		}

		/// <summary>
		/// Represents metadata procedure name.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Represents metadata procedure flags.
		/// </summary>
		public ProcedureFlags Flags { get; set; }

		/// <summary>
		/// Represents metadata procedure custom flag.
		/// </summary>
		public bool Custom { get { return GetFlag(ProcedureFlags.Custom); } set { SetFlag(ProcedureFlags.Custom, value); } }
		/// <summary>
		/// Represents metadata procedure hidden flag.
		/// </summary>
		public bool Hidden { get { return GetFlag(ProcedureFlags.Hidden); } set { SetFlag(ProcedureFlags.Hidden, value); } }

		/// <summary>
		/// Represents metadata procedure metadata.
		/// </summary>
		public IServiceMetadata Metadata { get { return metadata; } }
		/// <summary>
		/// Represents metadata procedure parameters as collection.
		/// </summary>
		public ICollection<IMetadataProcedureParameter> Parameters { get { return parameters.Values; } }
		/// <summary>
		/// Represents metadata procedure result fields as collection.
		/// </summary>
		public ICollection<IMetadataProcedureResultField> ResultFields { get { return resultFields; } }

		/// <summary>
		/// Determines is parameter present in the collection.
		/// </summary>
		/// <param name="name">Desired parameter name.</param>
		public bool ParameterExists(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			return parameters.ContainsKey(name.ToUpper());
		}
		/// <summary>
		/// Get parameter by name.
		/// </summary>
		/// <param name="name">Desired parameter name.</param>
		/// <returns>Parameter instance.</returns>
		public IMetadataProcedureParameter GetParameter(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			IMetadataProcedureParameter parameter;

			if (!parameters.TryGetValue(name.ToUpper(), out parameter))
				throw new InvalidOperationException(string.Format("Procedure '{0}' does not have parameter '{1}'.", Name, name));

			return parameter;
		}

		/// <summary>
		/// Add parameter to collection.
		/// </summary>
		/// <param name="name">Parameter name.</param>
		/// <returns>Parameter instance.</returns>
		public MetadataParameter AddParameter(string name)
		{
			var parameter = CreateParameterInternal();

			parameter.Name = name;
			parameter.Parent = this;

			parameters.Add(name.ToUpper(), parameter);

			return parameter;
		}
		/// <summary>
		/// Create procedure parameter instance.
		/// </summary>
		protected virtual MetadataParameter CreateParameterInternal()
		{
			return new MetadataParameter();
		}

		/// <summary>
		/// Add result field to collection.
		/// </summary>
		/// <returns>Result field instance.</returns>
		public MetadataResultField AddResultField()
		{
			var field = CreateResultFieldInternal();
			field.Parent = this;

			resultFields.Add(field);

			return field;
		}
		/// <summary>
		/// Create procedure result field instance.
		/// </summary>
		protected virtual MetadataResultField CreateResultFieldInternal()
		{
			return new MetadataResultField();
		}

		private bool GetFlag(ProcedureFlags flag)
		{
			return (Flags & flag) == flag;
		}
		private void SetFlag(ProcedureFlags flag, bool value)
		{
			if (value)
				Flags |= flag;
			else
				Flags = Flags & ~flag;
		}

		/// <summary>
		/// Read procedure from buffer.
		/// </summary>
		/// <param name="reader">Binary reader.</param>
		public virtual void Read(BinaryReader reader)
		{
			Name = reader.ReadString();
			Flags = (ProcedureFlags)reader.ReadInt32();


			var length = reader.ReadInt32();
			for (var i = 0; i < length; i++)
			{
				var name = reader.ReadString();
				var field = AddParameter(name);

				field.Read(reader);
			}

			length = reader.ReadInt32();
			for (var i = 0; i < length; i++)
			{
				var item = AddResultField();
				item.Read(reader);
			}
		}
		/// <summary>
		/// Write procedure to buffer.
		/// </summary>
		/// <param name="writer">Binary writer.</param>
		public virtual void Write(BinaryWriter writer)
		{
			writer.Write(Name);
			writer.Write((int)Flags);

			writer.Write(parameters.Count);
			foreach (var item in parameters)
			{
				writer.Write(item.Value.Name);

				item.Value.Write(writer);
			}

			writer.Write(resultFields.Count);
			foreach (var item in resultFields)
			{
				item.Write(writer);
			}
		}
	}
}
