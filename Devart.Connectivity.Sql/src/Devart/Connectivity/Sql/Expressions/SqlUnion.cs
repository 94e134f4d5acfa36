/*
 * Represents a set operation (UNION, UNION ALL, EXCEPT or INTERSECT) over two inputs. As an
 * SqlInput it can carry an alias and be wrapped in parentheses.
 */
#region Using directives


#endregion

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlUnion : SqlInput
  {
    public SqlUnionType UnionType;
    public SqlInput Left;
    public SqlInput Right;


    public SqlUnion()
      : base(SqlNodeType.Union)
    {
    }

    /// <summary>
    /// Copies alias, scope and set-operation kind, and clones each side only when it is set.
    /// </summary>
    public override object Clone()
    {
      SqlUnion clone = new SqlUnion();
      clone.Alias = Alias;
      clone.Scoped = Scoped;
      clone.UnionType = UnionType;
      if (Left != null)
        clone.Left = (SqlInput)Left.Clone();
      if (Right != null)
        clone.Right = (SqlInput)Right.Clone();

      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitUnion(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitUnion(this);
    }
  }
}
