/*
 * Defines SqlInput, the base for FROM-clause sources that carry an optional alias and a Scoped
 * flag. It also defines SqlJoin, which combines two inputs with a join kind and an optional ON
 * condition.
 */
#region Using directives

using System.Diagnostics;

#endregion

namespace Devart.Connectivity.Sql.Expressions
{
  [DebuggerDisplay("{Type} : {Alias}")]
  public abstract class SqlInput : SqlNode
  {
    public string Alias;
    /// <summary>
    /// For selects, Scoped makes the SQLite generator add parentheses and then the alias; unions
    /// get parentheses when it is set but get their alias either way.
    /// </summary>
    public bool Scoped;

    public SqlInput(SqlNodeType type)
      : base(type)
    {
    }

  }

  public sealed class SqlJoin : SqlInput
  {
    public SqlJoinType JoinType;
    public SqlInput Left;
    public SqlInput Right;
    public SqlNode Condition;

    public SqlJoin()
      : base(SqlNodeType.Join)
    {
    }

    /// <summary>
    /// Copies alias, scope and join kind, and clones each child that is set, casting Left and Right
    /// back to SqlInput.
    /// </summary>
    public override object Clone()
    {
      SqlJoin clone = new SqlJoin();
      clone.Alias = Alias;
      clone.Scoped = Scoped;
      clone.JoinType = JoinType;
      if (Left != null)
        clone.Left = (SqlInput)Left.Clone();
      if (Right != null)
        clone.Right = (SqlInput)Right.Clone();
      if (Condition != null)
        clone.Condition = (SqlNode)Condition.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitJoin(this);
    }
    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitJoin(this);
    }
  }
}
