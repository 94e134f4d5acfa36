/*
 * Models a single-operand SQL expression: a UnaryOperation applied to an Argument subtree. The
 * constructors chain into one another, Clone deep-copies the argument when present, and the Accept
 * overloads route to VisitUnary.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlUnary : SqlNode
  {
    public UnaryOperation Operation;
    public SqlNode Argument;

    public SqlUnary()
      : base(SqlNodeType.Unary)
    {
    }

    public SqlUnary(UnaryOperation operation)
      : this()
    {
      Operation = operation;
    }

    public SqlUnary(UnaryOperation operation, SqlNode argument)
      : this(operation)
    {
      Argument = argument;
    }

    /// <summary>
    /// A null Argument stays null in the copy.
    /// </summary>
    public override object Clone()
    {
      var clone = new SqlUnary();
      clone.Operation = Operation;
      if (Argument != null)
        clone.Argument = (SqlNode)Argument.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitUnary(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitUnary(this);
    }
  }
}
