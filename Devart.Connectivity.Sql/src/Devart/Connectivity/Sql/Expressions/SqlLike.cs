/*
 * Models a LIKE predicate: an Argument tested against a Pattern, with an optional Escape node. Any
 * part may be null, and both Clone and the rewriter copy only the parts that are set.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlLike : SqlNode
  {
    public SqlNode Argument;
    public SqlNode Pattern;
    public SqlNode Escape;

    public SqlLike()
      : base(SqlNodeType.Like)
    {
    }

    public SqlLike(SqlNode argument, SqlNode pattern, SqlNode escape)
      : this()
    {
      Argument = argument;
      Pattern = pattern;
      Escape = escape;
    }

    /// <summary>
    /// The copy starts empty, so any part missing on the original stays null in the clone instead
    /// of getting a default.
    /// </summary>
    public override object Clone()
    {
      var clone = new SqlLike();
      if (Argument != null)
        clone.Argument = (SqlNode)Argument.Clone();
      if (Pattern != null)
        clone.Pattern = (SqlNode)Pattern.Clone();
      if (Escape != null)
        clone.Escape = (SqlNode)Escape.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitLike(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitLike(this);
    }
  }
}
