/*
 * Represents a call to a named scalar function, which the SQLite generator writes as Name followed
 * by comma-separated arguments in parentheses, with a Clone and visitor dispatch.
 */
#region Using directives

using System.Collections.Generic;

#endregion

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlCoreFunction : SqlNode
  {
    public string Name;
    public List<SqlNode> Arguments;

    /// <summary>
    /// Arguments stays null here, so it must be assigned before the SQLite generator renders the
    /// node, because the generator reads its Count.
    /// </summary>
    public SqlCoreFunction(string name)
      : base(SqlNodeType.CoreFunction)
    {
      Name = name;
    }

    /// <summary>
    /// The list is stored by reference, not copied, so later changes to args show up in this node.
    /// </summary>
    public SqlCoreFunction(string name, List<SqlNode> args)
      : base(SqlNodeType.CoreFunction)
    {
      Name = name;
      Arguments = args;
    }

    /// <summary>
    /// A null Arguments stays null in the clone; otherwise the clone gets a new list with each
    /// argument cloned in order.
    /// </summary>
    public override object Clone()
    {
      SqlCoreFunction clone = new SqlCoreFunction(Name);
      if (Arguments != null)
      {
        clone.Arguments = new List<SqlNode>(Arguments.Count);
        foreach (SqlNode arg in Arguments)
          clone.Arguments.Add((SqlNode)arg.Clone());
      }
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitCoreFunction(this);
    }
    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitCoreFunction(this);
    }
  }
}
