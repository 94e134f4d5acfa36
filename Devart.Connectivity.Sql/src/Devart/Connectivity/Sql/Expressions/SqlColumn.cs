/*
 * Describes a column with a name, an optional table, alias and owner alias, and a data type that
 * starts as Unknown. It can carry a computed Expression instead of a plain column reference. Clone
 * copies the strings and the type and deep-copies the expression.
 */
using System;
using System.Diagnostics;

namespace Devart.Connectivity.Sql.Expressions
{
  [DebuggerDisplay("{Type} : {OwnerAlias}.{Name} {Alias}, {TableName}")]
  public sealed class SqlColumn : SqlNode
  {
    /// <summary>
    /// Column name.
    /// </summary>
    public string Name;
    /// <summary>
    /// Name of the table with this column.
    /// </summary>
    public string TableName;
    public string Alias;
    public string OwnerAlias;
    public SqlDataType ColumnType;
    /// <summary>
    /// Column expression.
    /// </summary>
    public SqlNode Expression;
    public bool IsAlias;

    public SqlColumn()
      : base(SqlNodeType.Column)
    {
      ColumnType = SqlDataType.Unknown;
    }

    /// <summary>
    /// True when Expression is set; the rewriter visits the expression only in that case.
    /// </summary>
    public bool IsExpression
    {
      get
      {
        return (Expression != null);
      }
    }

    /// <summary>
    /// Exact comparison with "*"; a null Name yields false.
    /// </summary>
    public bool IsStar
    {
      get
      {
        return (Name == "*");
      }
    }

    public override object Clone()
    {
      var clone = new SqlColumn();
      clone.Name = Name;
      clone.TableName = TableName;
      clone.Alias = Alias;
      clone.OwnerAlias = OwnerAlias;
      clone.ColumnType = ColumnType;
      clone.IsAlias = IsAlias;
      // Only the expression is a node; the string fields are shared, which is harmless because
      // strings are immutable.
      if (Expression != null)
        clone.Expression = (SqlNode)Expression.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitColumn(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitColumn(this);
    }
  }
}
