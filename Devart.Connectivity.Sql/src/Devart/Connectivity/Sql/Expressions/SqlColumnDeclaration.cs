/*
 * Describes one column of a CREATE TABLE statement: its name, data type, nullability, and key and
 * uniqueness flags. Its size facets are used by the SQLite generator only for Double or Decimal
 * (Precision, Scale) and for String (Length).
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlColumnDeclaration : SqlNode
  {
    public string Name;
    public SqlDataType DataType;
    public bool NotNull;
    public bool Key;
    public bool Unique;

    /// <summary>
    /// Precision and Scale are written as (p,s) when either is positive, and Length as (n) when
    /// positive; zero means they are omitted.
    /// </summary>
    public int Precision;
    public int Scale;
    public int Length;

    public SqlColumnDeclaration(string name, SqlDataType dataType, bool key, bool notNull)
      : base(SqlNodeType.ColumnDeclaration)
    {
      Name = name;
      DataType = dataType;
      NotNull = notNull;

      // A key column is always marked unique too; the generator then leaves UNIQUE out and lists
      // the column in the primary key constraint.
      if (key)
      {
        Key = true;
        Unique = true;
      }
    }

    public override object Clone()
    {
      // Passing Key to the constructor sets Unique to true, and the copy below then restores the
      // source's actual Unique value.
      SqlColumnDeclaration clone = new SqlColumnDeclaration(Name, DataType, Key, NotNull);
      clone.Precision = Precision;
      clone.Scale = Scale;
      clone.Length = Length;
      clone.Unique = Unique;
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitColumnDeclaration(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitColumnDeclaration(this);
    }
  }
}
