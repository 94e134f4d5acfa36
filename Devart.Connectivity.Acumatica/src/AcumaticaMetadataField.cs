/*
 * Extends the shared field metadata with the names, key flag, filter operation and nested path
 * that this connector keeps for each field, and stores them in a binary stream after the base
 * field data. Read must consume values in exactly the order Write emits them. Null strings are
 * written as empty strings, and Read leaves a property unassigned when it reads an empty one.
 */
using System.IO;

namespace Devart.Connectivity.Acumatica
{
  internal sealed class AcumaticaMetadataField : MetadataField
  {
    private SupportedFilterOperation supportedFilterOperation;

    public AcumaticaMetadataField()
    {
      this.Nullable = true;
      this.Filterable = false;
      // Assigned through the property, whose setter also sets Filterable to false here.
      this.SupportedFilterOperation = SupportedFilterOperation.None;
      this.Sortable = false;
      this.Createable = true;
      this.Updateable = true;
    }

    internal string ApiName { get; set; }

    public string[] ApiPath { get; set; }

    internal bool IsSubField
    {
      get => this.ApiPath != null && this.ApiPath.Length != 0;
    }

    internal string DmlAPIName { get; set; }

    internal bool IsKey { get; set; }

    internal bool CanBeInFields { get; set; }

    internal SupportedFilterOperation SupportedFilterOperation
    {
      get => this.supportedFilterOperation;
      set
      {
        // Filterable is derived from the operation, so any value other than None makes the field
        // filterable, including a value restored by Read.
        this.Filterable = value != SupportedFilterOperation.None;
        this.supportedFilterOperation = value;
      }
    }

    public override void Write(BinaryWriter writer)
    {
      base.Write(writer);
      writer.Write(this.ApiName ?? string.Empty);
      writer.Write(this.DmlAPIName ?? string.Empty);
      writer.Write((int)this.SupportedFilterOperation);
      writer.Write(this.IsKey);
      writer.Write(this.CanBeInFields);
      // A null path is written as -1 and an empty array as 0. Read treats both the same way and
      // leaves ApiPath as it was.
      if (this.ApiPath == null)
        writer.Write(-1);
      else
      {
        writer.Write(this.ApiPath.Length);
        foreach (string str in this.ApiPath)
          writer.Write(str);
      }
    }

    public override void Read(BinaryReader reader)
    {
      base.Read(reader);
      string str1 = reader.ReadString();
      if (str1 != string.Empty)
        this.ApiName = str1;
      string str2 = reader.ReadString();
      if (str2 != string.Empty)
        this.DmlAPIName = str2;
      this.SupportedFilterOperation = (SupportedFilterOperation)reader.ReadInt32();
      this.IsKey = reader.ReadBoolean();
      this.CanBeInFields = reader.ReadBoolean();
      // The count comes from Write: -1 for null, otherwise the element count followed by that many
      // strings.
      int length = reader.ReadInt32();
      if (length <= 0)
        return;
      this.ApiPath = new string[length];
      for (int index = 0; index < length; ++index)
        this.ApiPath[index] = reader.ReadString();
    }
  }
}
