/*
 * Describes one column of a result set: its name, optional alias, type and constraint flags, built
 * either empty or from a metadata field or a procedure result field. AggregateResultSet reads a
 * column by Alias when that is non-empty and by Name otherwise.
 */
using System.Data;
using System.Linq;

namespace Devart.Connectivity
{
  public class FieldInfo
  {
    /// <summary>
    /// Every constructor chains here, so Nested is never null.
    /// </summary>
    public FieldInfo()
    {
      Nested = new FieldInfoCollection();
    }
    
    public FieldInfo(IMetadataObjectField src) : this()
    {
      Name = src.Name;
      // Object fields start with the alias equal to the name; procedure result fields leave Alias
      // null.
      Alias = src.Name;
      DbType = src.DbType;
      IsArray = src.Array;
      AllowDBNull = src.Nullable;
      IsExpression = false;
      // Read-only when computed, or when the field can be neither created nor updated.
      IsReadOnly = src.Computed || (!src.Createable && !src.Updateable);
      IsKey = src.Primary;
      // A primary field also counts as unique when it is the only primary field of its parent: a
      // single Id key is unique, while neither field of a two-field key is.
      IsUnique = src.Unique || (src.Primary && src.Parent != null && src.Parent.Fields.Count(f => f.Primary) == 1);
      NumericPrecision = (short)src.Precision;
      NumericScale = (short)src.Scale;
      Size = src.Length;
      // Lengths above 20000 mark the column as long.
      IsLong = src.Length > 20000;
      Table = src.Parent?.Name;
      EnumValues = src.EnumValues;
    }
    
    public FieldInfo(IMetadataProcedureResultField src) : this()
    {
      Name = src.Name;
      DbType = src.DbType;
      IsArray = src.Array;
      AllowDBNull = src.Nullable;
      IsExpression = false;
      NumericPrecision = (short)src.Precision;
      NumericScale = (short)src.Scale;
      Size = src.Length;
      IsLong = src.Length > 20000;
      Table = src.Parent?.Name;
      EnumValues = src.EnumValues;
    }

    public string Name { get; set; }

    public string Alias { get; set; }

    public bool IsConstant { get; set; }

    public object Value { get; set; }

    public string Table { get; set; }
    
    public DbType DbType { get; set; }
    
    public bool IsArray { get; set; }
    
    public int Size { get; set; }
    
    public short NumericPrecision { get; set; }
    
    public short NumericScale { get; set; }
    
    public bool IsLong { get; set; }
    
    public bool AllowDBNull { get; set; }
    
    public bool IsExpression { get; set; }
    
    public bool IsReadOnly { get; set; }
    
    public bool IsKey { get; set; }
    
    public bool IsUnique { get; set; }
    
    public IMetadataEnumValue[] EnumValues { get; set; }
    
    public FieldInfoCollection Nested { get; private set; }
  }
}
