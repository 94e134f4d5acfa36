/*
 * Describes a CREATE TABLE statement as a table name, a temp flag and an ordered list of column
 * declarations. The generator emits the columns in list order and builds one primary key
 * constraint from the columns marked Key.
 */
#region Using directives

using System.Collections.Generic;

#endregion

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlTableDeclaration : SqlNode
  {
    public string Name;
    /// <summary>
    /// The list starts empty, so columns can be added at once and Clone can iterate without a null
    /// check.
    /// </summary>
    public List<SqlColumnDeclaration> ColumnDeclarations = new List<SqlColumnDeclaration>();

    /// <summary>
    /// When set, the SQLite generator writes tmp. in front of the table name.
    /// </summary>
    public bool IsTemp;

    public SqlTableDeclaration(string name)
      : base(SqlNodeType.TableDeclaration)
    {
      Name = name;
    }

    /// <summary>
    /// Each column is cloned into the clone's own new list, keeping the same order.
    /// </summary>
    public override object Clone()
    {
      SqlTableDeclaration clone = new SqlTableDeclaration(Name);
      clone.IsTemp = IsTemp;

      foreach (SqlColumnDeclaration column in ColumnDeclarations)
        clone.ColumnDeclarations.Add((SqlColumnDeclaration)column.Clone());

      return clone;
    }
    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitTableDeclaration(this);
    }
    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitTableDeclaration(this);
    }
  }
}
