/*
 * Represents a stored procedure call as a name and an argument list, with a Clone and dispatch to
 * SqlVisitor and SqlRewriter.
 */
#region Using directives

using System.Collections.Generic;

#endregion
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlStoredProcedure : SqlNode
  {
    public string Name;

    public List<SqlNode> Arguments;
    public SqlStoredProcedure()
      : base(SqlNodeType.StoredProcedure)
    {
    }

    /// <summary>
    /// Neither constructor sets Name, which must be assigned afterwards; the arguments list is
    /// stored by reference.
    /// </summary>
    public SqlStoredProcedure(List<SqlNode> arguments)
      : base(SqlNodeType.StoredProcedure)
    {
      Arguments = arguments;
    }

    /// <summary>
    /// Copies Name, and when Arguments is set builds a new list of cloned arguments in the same
    /// order; a null list stays null.
    /// </summary>
    public override object Clone()
    {
      var clone = new SqlStoredProcedure();
      clone.Name = Name;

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
      return visitor.VisitStoredProcedure(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitStoredProcedure(this);
    }
  }
}
