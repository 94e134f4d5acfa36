/*
 * Extends the shared object metadata with the base URL, API type, attachment settings and HTTP
 * headers for one connector object. It creates its fields as AcumaticaMetadataField, and its
 * lookups cast the base results back to that type. Write appends these values after the base data,
 * and Read restores them in the same order. Headers are stored as a list of keys followed by a
 * list of values.
 */
using System.Collections.Generic;
using System.IO;

namespace Devart.Connectivity.Acumatica
{
  internal sealed class AcumaticaMetadataObject : MetadataObject
  {
    public AcumaticaMetadataObject(ServiceMetadataBase metadata)
      : base(metadata)
    {
      this.SupportLimit = true;
      this.Headers = new Dictionary<string, string>();
    }

    internal string BaseUrl { get; set; }

    internal string ApiType { get; set; }

    internal bool SupportLimit { get; set; }

    internal bool IsAttachments { get; set; }

    internal string LinkedObject { get; set; }

    internal string AttachmentKeyField { get; set; }

    internal Dictionary<string, string> Headers { get; private set; }

    internal AcumaticaMetadataField AddField(string name)
    {
      return (AcumaticaMetadataField)base.AddField(name);
    }

    protected override MetadataField CreateFieldInternal()
    {
      return new AcumaticaMetadataField();
    }

    public override void Write(BinaryWriter writer)
    {
      base.Write(writer);
      // An empty string stands for null, and Read maps it back by leaving the property unassigned.
      writer.Write(this.BaseUrl ?? string.Empty);
      writer.Write(this.SupportLimit);
      writer.Write(this.IsAttachments);
      writer.Write(this.LinkedObject ?? string.Empty);
      writer.Write(this.AttachmentKeyField ?? string.Empty);
      writer.Write(this.ApiType ?? string.Empty);
      // All keys are written first, then all values. Read pairs them by position, which works
      // because a Dictionary enumerates Keys and Values in matching order.
      writer.Write(this.Headers.Keys.Count);
      foreach (string key in this.Headers.Keys)
        writer.Write(key ?? string.Empty);
      writer.Write(this.Headers.Values.Count);
      foreach (string value in this.Headers.Values)
        writer.Write(value ?? string.Empty);
    }

    public override void Read(BinaryReader reader)
    {
      base.Read(reader);
      string str1 = reader.ReadString();
      if (str1 != string.Empty)
        this.BaseUrl = str1;
      this.SupportLimit = reader.ReadBoolean();
      this.IsAttachments = reader.ReadBoolean();
      string str2 = reader.ReadString();
      if (str2 != string.Empty)
        this.LinkedObject = str2;
      string str3 = reader.ReadString();
      if (str3 != string.Empty)
        this.AttachmentKeyField = str3;
      string str4 = reader.ReadString();
      if (str4 != string.Empty)
        this.ApiType = str4;
      // Cleared first so that headers already on the object are not kept alongside the ones being
      // read. Dictionary.Add throws if the stream repeats a key.
      this.Headers.Clear();
      // Keys are buffered here until the value count is read, so each value can be paired with the
      // key at the same index.
      List<string> stringList = new List<string>();
      int num1 = reader.ReadInt32();
      if (num1 > 0)
      {
        for (int index = 0; index < num1; ++index)
          stringList.Add(reader.ReadString());
      }
      int num2 = reader.ReadInt32();
      if (num2 <= 0)
        return;
      for (int index = 0; index < num2; ++index)
        this.Headers.Add(stringList[index], reader.ReadString());
    }

    internal AcumaticaMetadataField GetNativeField(string fieldName)
    {
      return (AcumaticaMetadataField)base.GetField(fieldName);
    }

    /// <summary>
    /// FieldExists is checked before GetField, so a missing name returns false with a null field.
    /// </summary>
    internal bool TryGetField(string fieldName, out AcumaticaMetadataField field)
    {
      if (base.FieldExists(fieldName))
      {
        field = (AcumaticaMetadataField)base.GetField(fieldName);
        return true;
      }
      field = null;
      return false;
    }
  }
}
