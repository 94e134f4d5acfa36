/*
 * A binary reader over a byte array that also keeps its schema and root type. Clone builds a new
 * instance from the same array reference, schema and root type, so clones share one array rather
 * than copying it.
 */
using System;

namespace Devart.Obreza.Providers
{
  public class CloneableObjectBinaryReader : ObjectBinaryReader, ICloneable
  {
    private byte[] data;
    private ObjectReaderSchema schema;
    private ObjectReaderType? rootType;

    public CloneableObjectBinaryReader(byte[] data, ObjectReaderSchema schema, ObjectReaderType? rootType)
      : base(data, null)
    {
      this.data = data;
      this.schema = schema;
      this.rootType = rootType;
      if (schema != null)
        SetSchema(schema);
      SetRootType(rootType);
    }

    public object Clone()
    {
      return new CloneableObjectBinaryReader(this.data, this.schema, this.rootType);
    }
  }
}
