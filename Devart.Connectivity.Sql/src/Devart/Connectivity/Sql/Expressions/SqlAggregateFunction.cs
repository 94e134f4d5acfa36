/*
 * Represents an aggregate call such as SUM or COUNT as an aggregation kind, one argument node and
 * a DISTINCT flag. It has a Clone and dispatches to both SqlVisitor and SqlRewriter.
 */
#region Using directives


#endregion

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlAggregateFunction : SqlNode
  {
    public SqlAggregationType AggregationType;
    public SqlNode Argument;
    public bool IsDistinct;

    public SqlAggregateFunction()
      : base(SqlNodeType.AggregateFunction)
    {
    }

    /// <summary>
    /// Copies the kind and flag, and clones Argument through its own Clone only when it is set.
    /// </summary>
    public override object Clone()
    {
      SqlAggregateFunction clone = new SqlAggregateFunction();
      clone.AggregationType = AggregationType;
      clone.IsDistinct = IsDistinct;
      if (Argument != null)
        clone.Argument = (SqlNode)Argument.Clone();
      return clone;
    }

    /// <summary>
    /// The rewriter overload returns the node that replaces this one; the visitor overload returns
    /// nothing.
    /// </summary>
    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitAggregateFunction(this);
    }
    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitAggregateFunction(this);
    }
  }
}
