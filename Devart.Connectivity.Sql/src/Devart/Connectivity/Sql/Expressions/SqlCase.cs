/*
 * Models a SQL CASE expression as parallel When and Then lists, with an optional Input that
 * selects the simple form and an optional Else. Clone copies each part separately, so the copy's
 * lists and child nodes are new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlCase : SqlNode
  {
    public SqlNode Input;
    /// <summary>
    /// When[i] pairs with Then[i]; the constructor creates both lists empty.
    /// </summary>
    public List<SqlNode> When;
    public List<SqlNode> Then;
    public SqlNode Else;

    public SqlCase()
      : base(SqlNodeType.Case)
    {
      When = new List<SqlNode>();
      Then = new List<SqlNode>();
    }

    /// <summary>
    /// True when Input is set, meaning each When value is compared against Input instead of being
    /// evaluated as its own condition.
    /// </summary>
    public bool IsSimpleFormat
    {
      get
      {
        return (Input != null);
      }
    }

    public override object Clone()
    {
      var clone = new SqlCase();
      if (Input != null)
        clone.Input = (SqlNode)Input.Clone();
      if (Else != null)
        clone.Else = (SqlNode)Else.Clone();
      // Every list entry must be non-null, since Clone is called on each element.
      if (When != null)
      {
        clone.When = new List<SqlNode>(When.Count);
        foreach (var expr in When)
          clone.When.Add((SqlNode)expr.Clone());
      }
      if (Then != null)
      {
        clone.Then = new List<SqlNode>(Then.Count);
        foreach (var expr in Then)
          clone.Then.Add((SqlNode)expr.Clone());
      }
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitCase(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitCase(this);
    }
  }
}
