/*
 * Represents an EXISTS test over an SqlInput argument. Clone deep-copies the argument when it is
 * present, and the Accept overloads route to VisitExists.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlExists : SqlNode
  {
    public SqlInput Argument;

    public SqlExists()
      : base(SqlNodeType.Exists)
    {
    }

    public override object Clone()
    {
      var clone = new SqlExists();
      if (Argument != null)
        clone.Argument = (SqlInput)Argument.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitExists(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitExists(this);
    }
  }
}
