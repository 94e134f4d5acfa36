/*
 * Represents one ORDER BY entry: a sort expression plus its direction. Clone deep-copies it and
 * both Accept overloads route to VisitOrderItem.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class OrderItem : SqlNode
  {
    public SqlNode Argument;
    public bool Ascending;

    public OrderItem(SqlNode argument, bool asc)
      : base(SqlNodeType.OrderItem)
    {
      Argument = argument;
      Ascending = asc;
    }

    /// <summary>
    /// A null Argument stays null in the copy; otherwise the argument subtree is cloned and the
    /// direction is copied.
    /// </summary>
    public override object Clone()
    {
      SqlNode c = null;
      if (Argument != null)
        c = (SqlNode)Argument.Clone();
      return new OrderItem(c, Ascending);
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitOrderItem(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitOrderItem(this);
    }
  }
}
