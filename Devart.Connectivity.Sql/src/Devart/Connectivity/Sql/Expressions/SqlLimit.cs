/*
 * Holds the Count and Offset of a row-limiting clause as expression nodes, either of which may be
 * null.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlLimit : SqlNode
  {
    public SqlNode Count;
    public SqlNode Offset;

    public SqlLimit()
      : base(SqlNodeType.Limit)
    {
    }

    public SqlLimit(SqlNode count, SqlNode offset)
      : this()
    {
      Count = count;
      Offset = offset;
    }

    /// <summary>
    /// Deep-copies whichever of Count and Offset is set; a limit with only Offset keeps Count null.
    /// </summary>
    public override object Clone()
    {
      var clone = new SqlLimit();
      if (Count != null)
        clone.Count = (SqlNode)Count.Clone();
      if (Offset != null)
        clone.Offset = (SqlNode)Offset.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitLimit(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitLimit(this);
    }
  }
}
