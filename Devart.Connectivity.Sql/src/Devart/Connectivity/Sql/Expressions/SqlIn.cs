/*
 * Models an IN predicate whose right side is either a list of Expressions or a Subquery;
 * IsSubquery decides which one applies by checking Subquery alone. Clone copies both sides
 * whichever is in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlIn : SqlNode
  {
    public SqlNode Argument;
    public List<SqlNode> Expressions;
    public SqlNode Subquery;

    public SqlIn()
      : base(SqlNodeType.In)
    {
    }

    public SqlIn(SqlNode argument, List<SqlNode> listExprs, SqlNode subquery)
      : this()
    {
      Argument = argument;
      // The given list is stored as is, so later changes by the caller show up in this node.
      Expressions = listExprs;
      Subquery = subquery;
    }

    /// <summary>
    /// If both Subquery and Expressions are set, Subquery wins and the rewriter ignores the list.
    /// </summary>
    public bool IsSubquery
    {
      get
      {
        return (Subquery != null);
      }
    }

    public override object Clone()
    {
      var clone = new SqlIn();
      if (Argument != null)
        clone.Argument = (SqlNode)Argument.Clone();
      if (Expressions != null)
      {
        // Each Expressions entry must be non-null, because every element is cloned.
        clone.Expressions = new List<SqlNode>(Expressions.Count);
        foreach (var expr in Expressions)
          clone.Expressions.Add((SqlNode)expr.Clone());
      }
      if (Subquery != null)
        clone.Subquery = (SqlNode)Subquery.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitIn(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitIn(this);
    }
  }
}
