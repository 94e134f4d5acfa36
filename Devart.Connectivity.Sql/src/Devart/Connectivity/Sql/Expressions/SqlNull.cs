/*
 * Represents the SQL NULL literal. It carries no state beyond its node type, so Clone and the
 * rewriter just create a fresh instance.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlNull : SqlNode
  {
    public SqlNull()
      : base(SqlNodeType.Null)
    {
    }

    public override object Clone()
    {
      return new SqlNull();
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitNull(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitNull(this);
    }
  }
}
